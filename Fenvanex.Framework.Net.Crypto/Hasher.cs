using System;
using System.IO;
using System.Security.Cryptography;


namespace Fenvanex.Framework.Net.Crypto
{
    public static class Hasher
    {
        /// <summary>
        /// Retourne le code MD5 d'un fichier
        /// </summary>
        /// <param name="fullpath">chemin complet du fichier</param>
        /// <returns>le code md5</returns>
        public static string GetMd5HashFromPath(string fullpath)
        {
            // A missing file returns null instead of throwing. A file deleted after this check
            // still throws on open.
            if (!File.Exists(fullpath)) { return null; }

            byte[] arrHash;
            using (FileStream fs = File.OpenRead(fullpath))
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            using (BufferedStream bs = new BufferedStream(fs, 1024 * 1000))
            {
                arrHash = md5.ComputeHash(bs);
            }

            // Uppercase hex pairs joined by hyphens, 3n-1 characters for n bytes. MD5 has 16
            // bytes, giving 47 characters.
            return BitConverter.ToString(arrHash);
        }

        /// <summary>
        /// Retourne le code SHA1 d'un fichier
        /// </summary>
        /// <param name="fullpath">chemin complet du fichier</param>
        /// <returns>le code SHA1</returns>
        public static string GetSha1HashFromPath(string fullpath)
        {
            if (!File.Exists(fullpath)) { return null; }

            byte[] arrHash;
            using (FileStream fs = File.OpenRead(fullpath))
            using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
            using (BufferedStream bs = new BufferedStream(fs, 1024 * 1000))
            {
                arrHash = sha1.ComputeHash(bs);
            }

            // SHA1 has 20 bytes, giving 59 characters.
            return BitConverter.ToString(arrHash);
        }

        /// <summary>
        /// Retourne le code SHA256 d'un fichier
        /// </summary>
        /// <param name="fullpath">chemin complet du fichier</param>
        /// <returns>le code SHA256</returns>
        public static string GetSha256HashFromPath(string fullpath)
        {
            if (!File.Exists(fullpath)) { return null; }

            byte[] arrHash;
            using (FileStream fs = File.OpenRead(fullpath))
            using (SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider())
            using (BufferedStream bs = new BufferedStream(fs, 1024 * 1000))
            {
                arrHash = sha256.ComputeHash(bs);
            }

            // SHA256 has 32 bytes, giving 95 characters.
            return BitConverter.ToString(arrHash);
        }


        /// <summary>
        /// Retourne le code SHA384 d'un fichier
        /// </summary>
        /// <param name="fullpath">chemin complet du fichier</param>
        /// <returns>le code SHA384</returns>
        public static string GetSha384HashFromPath(string fullpath)
        {
            if (!File.Exists(fullpath)) { return null; }

            byte[] arrHash;
            using (FileStream fs = File.OpenRead(fullpath))
            using (SHA384CryptoServiceProvider sha384 = new SHA384CryptoServiceProvider())
            using (BufferedStream bs = new BufferedStream(fs, 1024 * 1000))
            {
                arrHash = sha384.ComputeHash(bs);
            }

            // SHA384 has 48 bytes, giving 143 characters.
            return BitConverter.ToString(arrHash);
        }

        /// <summary>
        /// Retourne le code SHA512 d'un fichier
        /// </summary>
        /// <param name="fullpath">chemin complet du fichier</param>
        /// <returns>le code SHA512</returns>
        public static string GetSha512HashFromPath(string fullpath)
        {
            if (!File.Exists(fullpath)) { return null; }

            byte[] arrHash;
            using (FileStream fs = File.OpenRead(fullpath))
            using (SHA512CryptoServiceProvider sha512 = new SHA512CryptoServiceProvider())
            using (BufferedStream bs = new BufferedStream(fs, 1024 * 1000))
            {
                arrHash = sha512.ComputeHash(bs);
            }

            // SHA512 has 64 bytes, giving 191 characters.
            return BitConverter.ToString(arrHash);
        }
    }
}
