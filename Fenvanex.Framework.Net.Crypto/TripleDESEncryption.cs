/*
 * Encrypts and decrypts with Triple DES in ECB mode and PKCS7 padding. Each constructor sets
 * _secretArray once, either from the password bytes directly or from their MD5 hash. Each Encrypt
 * or Decrypt builds a new provider with that key. The string overloads add UTF-8 and Base64
 * conversion around the byte versions.
 */
using System.Text;
using System.Security.Cryptography;

namespace Fenvanex.Framework.Net.Crypto
{
    public class TripleDESEncryption
    {
        private byte[] _secretArray;

        public TripleDESEncryption(string password, bool useHashing = false)
        {
            if (useHashing)
            {
                using (MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider())
                {
                    // MD5 gives 16 bytes, a valid Triple DES key length, so hashing accepts a
                    // password of any length.
                    _secretArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(password));
                    hashmd5.Clear();
                }
            }
            else
            {
                // Without hashing, the UTF-8 password must be 16 or 24 bytes, or setting Key
                // throws in Encrypt and Decrypt.
                _secretArray = Encoding.UTF8.GetBytes(password);
            }
        }

        public TripleDESEncryption(byte[] password, bool useHashing = false)
        {
            if (useHashing)
            {
                using (MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider())
                {
                    _secretArray = hashmd5.ComputeHash(password);
                    hashmd5.Clear();
                }
            }
            else
            {
                _secretArray = password;
            }
        }

        public byte[] Encrypt(byte[] arrayToEncrypt)
        {
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = _secretArray;
            // ECB needs no IV, so each call depends only on the key and its input.
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            // PKCS7 pads to the next multiple of 8, so 5 bytes encrypt to 8 bytes and 8 bytes to
            // 16.
            byte[] retval = tdes.CreateEncryptor().TransformFinalBlock(arrayToEncrypt, 0, arrayToEncrypt.Length);
            tdes.Clear();
            return retval;
        }

        public byte[] Decrypt(byte[] arrayToDecrypt)
        {
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = _secretArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            byte[] retval = tdes.CreateDecryptor().TransformFinalBlock(arrayToDecrypt, 0, arrayToDecrypt.Length);
            tdes.Clear();
            return retval;
        }

        public string Encrypt(string stringToEncrypt)
        {
            byte[] arrayToEncrypt = Encoding.UTF8.GetBytes(stringToEncrypt);
            byte[] arrayEncrypt = Encrypt(arrayToEncrypt);
            return Convert.ToBase64String(arrayEncrypt);
        }

        public string Decrypt(string stringToDecrypt)
        {
            // Invalid Base64 throws FormatException before any decryption starts.
            byte[] arrayToDecrypt = Convert.FromBase64String(stringToDecrypt);
            byte[] arrayDecrypt = Decrypt(arrayToDecrypt);
            return Encoding.UTF8.GetString(arrayDecrypt);
        }

    }
}
