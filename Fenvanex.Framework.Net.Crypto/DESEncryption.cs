/*
 * Encrypts and decrypts files and byte arrays with DES. It stores the password string and, on each
 * call, turns its ASCII bytes into both the key and the IV of a new DESCryptoServiceProvider,
 * leaving mode and padding at their defaults. The file methods read the whole source into memory
 * and write it through a CryptoStream. The byte-array methods return null on any failure.
 */
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Fenvanex.Framework.Net.Crypto
{
    /// <summary>
    /// https://docs.microsoft.com/fr-fr/dotnet/api/system.security.cryptography.desserviceprovider?view=net-5.0 
    /// </summary>
    public class DESEncryption
    {
        private string _secretKey;

        public DESEncryption(string password)
        {
            _secretKey = password;
        }

        /// <summary>
        /// encrypt file
        /// </summary>
        public void EncryptFile(string pathPlainTextFile, string pathCypheredTextFile)
        {
            FileStream fsCypheredFile = new FileStream(pathCypheredTextFile, FileMode.Create, FileAccess.Write);
            FileStream fsPlainFile = new FileStream(pathPlainTextFile, FileMode.Open, FileAccess.Read);

            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();

            // DES needs an 8-byte key and an 8-byte IV, so only a password of exactly 8 ASCII
            // characters passes here; any other length throws.
            DES.Key = System.Text.Encoding.ASCII.GetBytes(_secretKey);
            DES.IV = System.Text.Encoding.ASCII.GetBytes(_secretKey);

            ICryptoTransform desencrypt = DES.CreateEncryptor();

            CryptoStream cryptostream = new CryptoStream(fsCypheredFile, desencrypt, CryptoStreamMode.Write);

            // The whole plaintext file is loaded into one buffer before encryption.
            byte[] bytearrayinput = new byte[fsPlainFile.Length];
            fsPlainFile.Read(bytearrayinput, 0, bytearrayinput.Length);

            cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
            // Closing the CryptoStream writes the padded final block and must happen before the
            // underlying file is closed.
            cryptostream.Close();
            fsPlainFile.Close();
            fsCypheredFile.Close();
        }

        public byte[] EncryptData(byte[] plainData)
        {
            try
            {
                // Create a DES key from the key string.
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                des.Key = System.Text.Encoding.ASCII.GetBytes(_secretKey);
                des.IV = System.Text.Encoding.ASCII.GetBytes(_secretKey);

                // Output is padded to the next multiple of 8, so 8 input bytes give 16 output
                // bytes. Any exception, including a key of the wrong length, makes this return
                // null.
                MemoryStream ms = new MemoryStream();
                using (CryptoStream encStream = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    encStream.Write(plainData, 0, plainData.Length);
                    encStream.FlushFinalBlock();
                }
                return ms.ToArray();
            }
            catch { return null; }
        }

        public void DecryptFile(string pathCypheredTextFile, string pathPlainTextFile)
        {
            FileStream fsCypheredFile = new FileStream(pathCypheredTextFile, FileMode.Open, FileAccess.Read);
            FileStream fsPlainTextFile = new FileStream(pathPlainTextFile, FileMode.Create, FileAccess.Write);

            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            DES.Key = System.Text.Encoding.ASCII.GetBytes(_secretKey);
            DES.IV = System.Text.Encoding.ASCII.GetBytes(_secretKey);


            ICryptoTransform desdecrypt = DES.CreateDecryptor();

            // Decryption writes through the CryptoStream, which removes the padding when it is
            // closed.
            CryptoStream cryptostream = new CryptoStream(fsPlainTextFile, desdecrypt, CryptoStreamMode.Write);

            byte[] bytearrayinput = new byte[fsCypheredFile.Length];
            fsCypheredFile.Read(bytearrayinput, 0, bytearrayinput.Length);
            cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
            cryptostream.Close();
            fsCypheredFile.Close();
            fsPlainTextFile.Close();

        }

        public byte[] DecryptData(byte[] cypheredData)
        {
            try
            {
                // Créer la clé DES eventuellement depuis la clé texte, string
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                des.Key = System.Text.Encoding.ASCII.GetBytes(_secretKey);
                des.IV = System.Text.Encoding.ASCII.GetBytes(_secretKey);


                MemoryStream ms = new MemoryStream();
                // A wrong key or bad padding throws on FlushFinalBlock and is turned into a null
                // return by the catch.
                using (CryptoStream encStream = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    encStream.Write(cypheredData, 0, cypheredData.Length);
                    encStream.FlushFinalBlock();
                }
                return ms.ToArray();
            }
            catch { return null; }
        }
    }
}
