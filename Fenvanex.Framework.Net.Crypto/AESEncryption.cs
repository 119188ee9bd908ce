/*
 * Derives an AES key and IV from a password with PBKDF2 when the object is built, then uses them
 * to encrypt and decrypt files and strings with RijndaelManaged in CBC mode. The constructor runs
 * GenerateKey, which fills _secretKey and _secretIV. Every later call builds a fresh transform
 * from those fields through GetEncryptor or GetDecryptor, so assigning Key or IV changes the
 * result of all later calls. Strings travel as UTF-8 bytes and Base64 text, and files are streamed
 * one byte at a time.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Fenvanex.Framework.Net.Crypto
{
    /// <summary>
    /// https://docs.microsoft.com/fr-fr/dotnet/api/system.security.cryptography.rijndaelmanaged?view=net-5.0
    /// </summary>
    public class AESEncryption
    {
        private string _userKey;
        private byte[] _secretKey;
        private byte[] _secretIV;
        private const int AESBlockSize = 128;

        /// <summary>
        /// Values are key sizes in bits, divided by 8 to get the byte count: 16, 24 or 32.
        /// ClarisseV2 is a marker that GenerateKey handles in its own branch, and its value is
        /// never used as a size.
        /// </summary>
        public enum AESKeySize
        {
            ClarisseV2 = -1,
            AES128 = AESBlockSize,
            AES192 = AESBlockSize + 64,
            AES256 = AESBlockSize + 128
        }

        public byte[] Key { get => _secretKey; set => _secretKey = value; }
        public byte[] IV { get => _secretIV; set => _secretIV = value; }

        /// <summary>
        /// If derivation fails, the thrown exception text is generic and the cause is left in
        /// message. On success message is null.
        /// </summary>
        public AESEncryption(string password, out string message, AESKeySize keySize = AESKeySize.AES128)
        {
            _userKey = password;
            if (!GenerateKey(password, keySize, out message))
            {
                throw new Exception("Erreur lors de la creation de la cle");
            }
        }


        /// <summary>
        /// Private function generating the cipher key and the IV cipher key thanks to the password in entry.
        /// </summary>
        private bool GenerateKey(string strKey, AESKeySize keySize, out string message)
        {
            bool ret = false;
            message = null;
            // This branch ignores the password and derives from a fixed string, using that
            // string's UTF-8 bytes as salt and the default iteration count. Every instance built
            // this way therefore gets the same 16-byte key and IV.
            if (keySize == AESKeySize.ClarisseV2)
            {
                try
                {
                    strKey = "<CLARISSE_V2_KEY>";
                    Rfc2898DeriveBytes derivedKey = new Rfc2898DeriveBytes(strKey, UTF8Encoding.UTF8.GetBytes(strKey));
                    _secretKey = derivedKey.GetBytes(AESBlockSize / 8);
                    // The second GetBytes call continues the same derived stream, so the IV is the
                    // 16 bytes that follow the key.
                    _secretIV = derivedKey.GetBytes(AESBlockSize / 8);
                    ret = true;
                }
                catch (Exception e)
                {
                    message = e.Message;
                    ret = false;
                }
            }
            else
            {
                try
                {
                    // The salt depends only on the password length: a 6-character password gives
                    // ",6,6,6,6,6,6,6,6", which is 16 ASCII bytes. A null password throws here on
                    // Length, and that error ends up in message.
                    StringBuilder salt = new StringBuilder();

                    for (int i = 0; i < 8; i++)
                        salt.Append("," + strKey.Length.ToString());

                    byte[] salt_array = Encoding.ASCII.GetBytes(salt.ToString());

                    Rfc2898DeriveBytes derivedKey = new Rfc2898DeriveBytes(strKey, salt_array, 10000);

                    // For AES256 the value is 256, so 32 key bytes are taken, followed by 16 IV
                    // bytes for the 128-bit block.
                    _secretKey = derivedKey.GetBytes((int)keySize / 8);
                    _secretIV = derivedKey.GetBytes(AESBlockSize / 8);
                    ret = true;
                }
                catch (Exception e)
                {
                    ret = false;
                    message = e.Message;
                }
            }

            return ret;

        }

        private ICryptoTransform GetEncryptor()
        {
            // Padding stays at the provider default, PKCS7, which adds a final block on encryption
            // and strips it on decryption.
            RijndaelManaged cipher = new RijndaelManaged();
            cipher.Mode = CipherMode.CBC;

            cipher.Key = _secretKey;
            cipher.IV = _secretIV;

            return cipher.CreateEncryptor();
        }

        private ICryptoTransform GetDecryptor()
        {
            RijndaelManaged cipher = new RijndaelManaged();
            cipher.Mode = CipherMode.CBC;
            cipher.Key = _secretKey;
            cipher.IV = _secretIV;

            return cipher.CreateDecryptor();
        }

        /// <summary>
        /// encrypt file
        /// </summary>
        public void EncryptFile(string pathPlainTextFile, string pathCypheredTextFile)
        {
            ICryptoTransform cryptoTransform = this.GetEncryptor();
            int data;

            // Bytes go through the CryptoStream, and disposing it writes the padded final block. A
            // missing source path is created empty, which gives exactly one 16-byte block of
            // output.
            using (FileStream fileEncryptedDest = new FileStream(pathCypheredTextFile, FileMode.Create))
            {
                using (CryptoStream encryptedStreamDest = new CryptoStream(fileEncryptedDest, cryptoTransform, CryptoStreamMode.Write))
                {
                    using (FileStream fileCryptedSrc = new FileStream(pathPlainTextFile, FileMode.OpenOrCreate))
                    {
                        while ((data = fileCryptedSrc.ReadByte()) != -1)
                            encryptedStreamDest.WriteByte((byte)data);
                    }

                }

            }
        }

        public void DecryptFile(string pathCypheredTextFile, string pathPlainTextFile)
        {
            ICryptoTransform cryptoTransform = this.GetDecryptor();
            int data;

            // Decryption also writes through a CryptoStream, so padding is checked and removed on
            // dispose. A wrong key or damaged input throws at that point.
            using (FileStream fileEncryptedDest = new FileStream(pathPlainTextFile, FileMode.Create))
            {
                using (CryptoStream encryptedStreamDest = new CryptoStream(fileEncryptedDest, cryptoTransform, CryptoStreamMode.Write))
                {
                    using (FileStream fileCryptedSrc = new FileStream(pathCypheredTextFile, FileMode.OpenOrCreate))
                    {
                        while ((data = fileCryptedSrc.ReadByte()) != -1)
                            encryptedStreamDest.WriteByte((byte)data);
                    }

                }
            }
        }


        /// <summary>
        /// encrypt a string
        /// </summary>
        public string EncryptString(string clearText)
        {
            // Null and empty input both return null rather than a ciphertext. Output is padded to
            // the next multiple of 16: "hello" is 5 bytes and becomes 16 bytes, or 24 Base64
            // characters.
            if (string.IsNullOrEmpty(clearText))
                return null;

            byte[] clearBytes = System.Text.Encoding.UTF8.GetBytes(clearText);

            ICryptoTransform cryptoTransform = this.GetEncryptor();

            // utilisation du Memory Stream pour avoir la taille variable du cipherText

            byte[] cypheredArray = null;

            using (MemoryStream msEncrypted = new MemoryStream())
            {
                using (CryptoStream cryptedText = new CryptoStream(msEncrypted, cryptoTransform, CryptoStreamMode.Write))
                {
                    cryptedText.Write(clearBytes, 0, clearBytes.Length);
                    cryptedText.FlushFinalBlock();  // flush last block
                }

                cypheredArray = msEncrypted.ToArray();
            }

            return Convert.ToBase64String(cypheredArray);
        }

        public string DecryptString(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return null;

            byte[] cypheredArray = Convert.FromBase64String(cipherText);

            ICryptoTransform cryptoTransform = this.GetDecryptor();
            // avec un memory stream pour gérer des textes de taille variable
            byte[] clearBytes = null;
            int bytesRead;
            using (MemoryStream msDecrypted = new MemoryStream(cypheredArray))
            {
                using (CryptoStream decryptedText = new CryptoStream(msDecrypted, cryptoTransform, CryptoStreamMode.Read))
                {
                    // Plaintext is never longer than its ciphertext, so this buffer always fits.
                    // The loop reads until the stream ends, and bytesRead then holds the real
                    // length: 32 ciphertext bytes yield 20 bytes for a 20-byte message.
                    clearBytes = new byte[cypheredArray.Length];
                    bytesRead = 0;
                    int count;
                    while ((count = decryptedText.Read(clearBytes, bytesRead, clearBytes.Length - bytesRead)) > 0)
                        bytesRead += count;
                }
            }

            return System.Text.Encoding.UTF8.GetString(clearBytes, 0, bytesRead);
        }
    }
}
