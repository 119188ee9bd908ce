/*
 * Applies a repeating-key XOR in place to a byte array, where a string key is first converted to
 * UTF-8. Running it twice with the same key restores the original data.
 */
using System;
using System.Text;

namespace Fenvanex.Framework.Net.Crypto
{
    public class XorCryptographer
    {
        public static void EncryptDecrypt(byte[] data, byte[] key)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (key.Length == 0)
            {
                throw new ArgumentOutOfRangeException("key cannot be empty");
            }

            for (int i = 0; i < data.Length; i++)
            {
                // The key repeats: with 5 data bytes and a 2-byte key, the key indices used are 0,
                // 1, 0, 1, 0.
                data[i] = (byte)(data[i] ^ key[i % key.Length]);
            }
        }

        public static void EncryptDecrypt(byte[] data, string key)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(key);
            EncryptDecrypt(data, bytes);
        }
    }
}
