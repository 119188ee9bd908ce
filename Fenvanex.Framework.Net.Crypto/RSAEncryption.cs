/*
 * Wraps RSA encryption of UTF-8 strings around an RSACryptoServiceProvider held in _rsa. The
 * instance methods export the held key as XML and pass it to the static Encrypt or Decrypt. Those
 * import it into a new provider each time and return null on null input or on a
 * CryptographicException.
 */
using System;
using System.Text;
using System.Security.Cryptography;


namespace Fenvanex.Framework.Net.Crypto
{
    public class RSAEncryption
    {
        private RSACryptoServiceProvider _rsa;
        /// <summary>
        /// This holds the local time at which the object was built.
        /// </summary>
        DateTime? _creationDate;


        public DateTime? creationDate
        {
            get
            {
                return _creationDate;
            }
        }
       

        public string PublicKey
        {
            get
            {
                return (_rsa == null ? null : _rsa.ToXmlString(false));
            }
        }

        private string _publicPrivateKey
        {
            get
            {
                return (_rsa == null ? null : _rsa.ToXmlString(true));
            }
        }

        /// <summary>
        /// Builds a new provider, which generates its own key pair, so both Encrypt and Decrypt
        /// work on this instance.
        /// </summary>
        public RSAEncryption()
        {
            _creationDate = DateTime.Now;
            _rsa = new RSACryptoServiceProvider();
        }

        /// <summary>
        /// Imports an RSA key given as XML. If the XML holds only a public key, the instance can
        /// encrypt but cannot decrypt.
        /// </summary>
        public RSAEncryption(string publicKey)
        {
            _creationDate = DateTime.Now;
            _rsa = new RSACryptoServiceProvider();
            _rsa.FromXmlString(publicKey);
        }


        public byte[] Encrypt(string dataToEncrypt)
        {
            // Null input returns null without calling the static method.
            return (dataToEncrypt != null && !string.IsNullOrEmpty(PublicKey) ? Encrypt(this.PublicKey, dataToEncrypt) : null);
        }

        public string Decrypt(byte[] dataToDecrypt)
        {
            return (dataToDecrypt != null && !string.IsNullOrEmpty(_publicPrivateKey) ? Decrypt(_publicPrivateKey, dataToDecrypt) : null);
        }

        private static byte[] Fct_Encrypt(byte[] dataToEncrypt, string XmlPublicKey)
        {
            if (dataToEncrypt != null)
            {
                try
                {
                    using (RSACryptoServiceProvider LocalRSA = new RSACryptoServiceProvider())
                    {
                        LocalRSA.FromXmlString(XmlPublicKey);
                        // With OAEP off, PKCS#1 v1.5 padding limits input to the modulus size less
                        // 11 bytes, which is 117 bytes for a 1024-bit key. Longer input throws
                        // CryptographicException, which is logged to the console and yields null.
                        return LocalRSA.Encrypt(dataToEncrypt, false);
                    }
                }
                catch (CryptographicException e)
                {
                    Console.WriteLine(e.Message);
                    return null;
                }
            }
            else
                return null;
        }

        private static byte[] Fct_Decrypt(byte[] dataToDecrypt, string XmlPublicPrivateKey)
        {
            if (dataToDecrypt != null)
            {
                try
                {
                    using (RSACryptoServiceProvider LocalRSA = new RSACryptoServiceProvider())
                    {
                        LocalRSA.FromXmlString(XmlPublicPrivateKey);
                        return LocalRSA.Decrypt(dataToDecrypt, false);
                    }
                }
                catch (CryptographicException e)
                {
                    Console.WriteLine(e.ToString());
                }
            }
            return null;
        }


        public static byte[] Encrypt(string xmlPublicKey, string data)
        {
            // Null, empty or whitespace-only text all return null here.
            if (string.IsNullOrWhiteSpace(data))
                return null;

            byte[] bytesToBeEncrypted = Encoding.UTF8.GetBytes(data);

            return Fct_Encrypt(bytesToBeEncrypted, xmlPublicKey);
        }

        public static string Decrypt(string xmlPublicPrivateKey, byte[] encryptedData)
        {
            // Null from a failed decryption is passed through as null instead of being decoded.
            byte[] decryptedBytes = Fct_Decrypt(encryptedData, xmlPublicPrivateKey);
            return (decryptedBytes == null ? null : Encoding.UTF8.GetString(decryptedBytes));
        }
    }
}
