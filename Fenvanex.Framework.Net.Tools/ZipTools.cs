/*
 * Extracts a zip archive into a folder after guessing the code page of its entry names, and builds
 * an archive from files listed relative to a base folder. Extraction opens the archive twice: the
 * first pass gathers the raw name bytes, MatchesEncoding tests candidate code pages in order
 * against them, and the second pass extracts with the first one accepted. Invalid file-name
 * characters in entry paths become underscores, and entries that would land outside the output
 * folder are skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Fenvanex.Framework.Net.Tools
{
    public static class ZipTools
    {
        /// <summary>
        /// Extraction des fichiers
        /// </summary>
        /// <param name="archiveFilenameIn">Path de l'archive</param>
        /// <param name="outFolder">Path de sortie pour extraire</param>
        public static void ExtractZipFile(string archiveFilenameIn, string outFolder)
        {
            // Registering the provider makes extra code pages such as 850 available through
            // Encoding.GetEncoding.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var rawEncoding = Encoding.GetEncoding(28591);
            byte[] fileBytes;
            using (var probe = ZipFile.Open(archiveFilenameIn, ZipArchiveMode.Read, rawEncoding))
                fileBytes = probe.Entries.SelectMany(e => rawEncoding.GetBytes(e.FullName)).ToArray();

            Encoding encoding;
            // Candidates are tried in order, UTF-8 first, and the first that decodes the bytes
            // without error is used.
            if (MatchesEncoding(Encoding.UTF8.CodePage, fileBytes)) encoding = Encoding.UTF8;
            else if (MatchesEncoding(850, fileBytes)) encoding = Encoding.GetEncoding(850);
            else if (MatchesEncoding(Encoding.ASCII.CodePage, fileBytes)) encoding = Encoding.ASCII;
            else encoding = Encoding.Default;

            using (var archive = ZipFile.Open(archiveFilenameIn, ZipArchiveMode.Read, encoding))
            {
                foreach (var entry in archive.Entries.ToList())
                {
                    var destinationPath = Path.GetFullPath(Path.Combine(outFolder, ReplaceInvalidChars(entry.FullName)));
                    // The trailing separator keeps a sibling such as "C:\out2" from passing the
                    // prefix test; an entry "../x.txt" under "C:\out" resolves to "C:\x.txt" and
                    // is skipped.
                    var rootPath = Path.GetFullPath(outFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    if (!destinationPath.StartsWith(rootPath, StringComparison.Ordinal)) continue;

                    // An entry with an empty Name, meaning its path ends in a separator, is
                    // created as a folder only.
                    if (string.IsNullOrEmpty(entry.Name)) { Directory.CreateDirectory(destinationPath); continue; }

                    Directory.CreateDirectory(Path.GetDirectoryName(destinationPath));
                    entry.ExtractToFile(destinationPath, true);
                }
            }
        }

        /// <summary>
        /// Decodes with exception fallbacks so any invalid byte sequence throws; every exception,
        /// including an unsupported code page, yields false.
        /// </summary>
        static bool MatchesEncoding(int codePage, byte[] bytes)
        {
            var strict = Encoding.GetEncoding(
                codePage,
                new EncoderExceptionFallback(),
                new DecoderExceptionFallback());

            try
            {
                strict.GetString(bytes);
            }
            catch (DecoderFallbackException)
            {
                return false;
            }
            catch (EncoderFallbackException)
            {
                return false;
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static string ReplaceInvalidChars(string filename)
        {
            var forbiddenChars = Path.GetInvalidFileNameChars().ToList();
            // The separators are kept so the entry's folder structure survives; on Windows
            // "a:b/c.txt" becomes "a_b/c.txt".
            forbiddenChars.Remove('\\');
            forbiddenChars.Remove('/');
            return string.Join("_", filename.Split(forbiddenChars.ToArray()));
        }

        /// <summary>
        /// Compresse un groupe de fichier dans un fichier zip
        /// </summary>
        /// <param name="basePath">Path root à joindre avec la liste de chemin relative</param>
        /// <param name="filesRelativePaths">Liste des path relative</param>
        /// <param name="archiveName">Path du fichier zip finale, créé s'il n'existe pas</param>
        public static void CompressFiles(string basePath, IEnumerable<string> filesRelativePaths, string archiveName)
        {
            // Builds the whole archive in memory and then writes it to archiveName, overwriting an
            // existing file. Empty paths and missing files are skipped silently, and each entry is
            // named by its relative path as given. leaveOpen keeps outStream usable after the
            // archive is disposed, which writes the central directory before the copy.
            using (var outStream = new MemoryStream())
            {
                using (var archive = new ZipArchive(outStream, ZipArchiveMode.Create, true))
                {
                    foreach (var path in filesRelativePaths)
                    {
                        if (string.IsNullOrEmpty(path)) continue;
                        var fullPath = Path.Combine(basePath, path);
                        if (!File.Exists(fullPath)) continue;

                        var fileInArchive = archive.CreateEntry(path);
                        var filebytes = File.ReadAllBytes(fullPath);

                        using var entryStream = fileInArchive.Open();
                        using var fileToCompressStream = new MemoryStream(filebytes);
                        fileToCompressStream.CopyTo(entryStream);
                    }
                }

                using var fileStream = new FileStream(archiveName, FileMode.Create);
                outStream.Seek(0, SeekOrigin.Begin);
                outStream.CopyTo(fileStream);
            }
        }
    }
}
