/*
 * Static helpers for the local file system: naming and measuring paths, finding names that do not
 * clash, deleting, moving and copying files and folders with bounded retries, and reading or
 * writing files in chunks addressed by offset. Most queries first call IsDirectory, which reads
 * attributes through HasAttributes, so a path that is missing or cannot be read is treated as a
 * file instead of raising an error. Many operations catch exceptions and report failure as null,
 * false or -1, so callers must check return values. The class keeps no fields; the only order the
 * code needs is that AppendChunk receives the chunk at offset zero first, since that is when the
 * file is created or emptied.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Security.Cryptography;

namespace Fenvanex.Framework.Net.Tools
{
    public static class FileTools
    {
        /// <summary>
        /// A directory yields its last segment through DirectoryInfo.Name, so "C:\data\docs" gives
        /// "docs"; anything else goes through GetFileName.
        /// </summary>
        public static string GetName(string path)
        {
            if (IsDirectory(path))
                return new DirectoryInfo(path).Name;
            return GetFileName(path);
        }

        /// <summary>
        /// Returns the full path of the containing folder, or the folder itself when it has no
        /// parent, as for a drive root. A missing path counts as a file, so "C:\a\b.txt" still
        /// gives "C:\a". Any exception, such as an invalid path, gives null.
        /// </summary>
        public static string GetPath(string path)
        {
            try
            {
                if (IsDirectory(path))
                {
                    var info = new DirectoryInfo(path);
                    return info.Parent?.FullName ?? info.FullName;
                }
                var file = new FileInfo(path);
                return file.Directory?.FullName ?? file.FullName;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Files and unreadable paths lose their last extension through
        /// Path.GetFileNameWithoutExtension. A directory keeps its whole name, so a folder "v1.2"
        /// stays "v1.2". If DirectoryInfo throws, the input is returned unchanged.
        /// </summary>
        public static string GetFileNameWithoutExtension(string path)
        {
            if (!IsDirectory(path))
                return System.IO.Path.GetFileNameWithoutExtension(path);

            try
            {
                return new DirectoryInfo(path).Name;
            }
            catch { }

            return path;
        }

        /// <summary>
        /// Only non-directories are trimmed to their last segment; for a directory the input string
        /// is returned as given.
        /// </summary>
        public static string GetFileName(string path)
        {
            if (IsDirectory(path))
                return path;
            return System.IO.Path.GetFileName(path);
        }

        /// <summary>
        /// Directories give null; a file gives its extension with the leading dot, such as ".txt",
        /// or an empty string when it has none.
        /// </summary>
        public static string GetFileExtension(string path)
        {
            if (IsDirectory(path))
                return null;
            return System.IO.Path.GetExtension(path);
        }

        /// <summary>
        /// False whenever the attributes cannot be read, so a missing path is never a directory.
        /// </summary>
        public static bool IsDirectory(string path)
        {
            return HasAttributes(path, FileAttributes.Directory);
        }

        public static bool IsHidden(string path)
        {
            return HasAttributes(path, FileAttributes.Hidden);
        }

        /// <summary>
        /// Folds the requested flags with AND from a start of true, so every flag must be set; if
        /// no flags are passed, any readable path gives true. Example: attributes Hidden|Directory
        /// asked for Directory gives true. Any exception, missing path included, gives false.
        /// </summary>
        private static bool HasAttributes(string path, params FileAttributes[] attributes)
        {
            try
            {
                var pathAttributes = File.GetAttributes(path);
                return attributes.Aggregate(true, (current, attribute) => current & pathAttributes.HasFlag(attribute));
            }
            catch { return false; }
        }

        /// <summary>
        /// ORs ReadOnly into the current attributes, so flags already set stay set; any failure
        /// gives false.
        /// </summary>
        public static bool SetReadOnly(string path)
        {
            try
            {
                File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.ReadOnly);
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Clears the given bits and keeps the others, so ReadOnly|Hidden minus ReadOnly leaves
        /// Hidden.
        /// </summary>
        static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            return attributes & ~attributesToRemove;
        }

        /// <summary>
        /// Walks the suffixes from largest to smallest and formats with the first unit that bytes
        /// strictly exceeds. 1536 gives 1.5 "Ko", while exactly 1024 is not greater than the "Ko"
        /// unit and falls through to "1024 Octets". Values of 1 or less pass every step and give "0
        /// octet". The decimal separator follows the current culture.
        /// </summary>
        public static string BytesStringFormat(this long bytes)
        {
            // Ordered largest first; the starting unit below is 1024 raised to one less than the
            // suffix count, so the two must stay in step.
            var suffix = new[] { "Go", "Mo", "Ko", "Octets" };
            // 1024^3 = 1073741824 fits exactly in a long, then divides by 1024 at each step, down
            // to 1 for "Octets".
            decimal unit = (long)Math.Pow(1024.0, suffix.Length - 1);
            foreach (var s in suffix)
            {
                if (bytes > unit)
                    return string.Format("{0:##.##} {1}", decimal.Divide(bytes, unit), s);
                unit /= 1024;
            }
            return "0 octet";
        }

        /// <summary>
        /// Removes each character from Path.GetInvalidFileNameChars with a successive Replace, so
        /// on Windows "a:b?c" becomes "abc"; the invalid set depends on the platform.
        /// </summary>
        private static string RemoveInvalidFileNameChars(this string fileName)
        {
            return new string(System.IO.Path.GetInvalidFileNameChars()).Aggregate(fileName, (current, invalidFChar) => current.Replace(invalidFChar.ToString(), string.Empty));
        }

        /// <summary>
        /// Only the text after the last backslash is cleaned. Null or empty input, input without a
        /// backslash and input ending in one are returned unchanged.
        /// </summary>
        internal static string SanitizePotentialFileName(string filepathIn)
        {
            if (!string.IsNullOrEmpty(filepathIn))
            {
                var pos = filepathIn.LastIndexOf('\\');
                if (pos >= 0 && pos < filepathIn.Length - 1)
                {
                    var name = filepathIn.Substring(pos + 1, filepathIn.Length - (pos + 1));
                    var cleanName = name.RemoveInvalidFileNameChars();
                    if (name != cleanName)
                    {
                        return filepathIn.Replace(name, cleanName);
                    }
                }
            }

            return filepathIn;
        }

        /// <summary>
        /// Builds the name from a cleaned baseName followed by extension, with no Guid, through the
        /// private overload.
        /// </summary>
        public static string NewFileInDirectory(string directoryPath, string baseName, string extension, out string uniqueFileName)
        {
            return NewFileInDirectory(directoryPath, null, baseName, extension, out uniqueFileName);
        }

        /// <summary>
        /// Resolves to the overload above with a null extension, so the name has no extension.
        /// </summary>
        public static string NewFileInDirectory(string directoryPath, string baseName, out string uniqueFileName)
        {
            return NewFileInDirectory(directoryPath, baseName, null, out uniqueFileName);
        }

        /// <summary>
        /// Uses the Guid text as the name; since no baseName is passed, a clash falls back to fresh
        /// random Guids.
        /// </summary>
        public static string NewFileInDirectory(string directoryPath, Guid uniqueIdentifier, out string uniqueFileName)
        {
            return NewFileInDirectory(directoryPath, uniqueIdentifier, null, null, out uniqueFileName);
        }

        /// <summary>
        /// Resolves to the baseName and extension overload with both null, so the name is a new
        /// random Guid.
        /// </summary>
        public static string NewFileInDirectory(string directoryPath, out string uniqueFileName)
        {
            return NewFileInDirectory(directoryPath, null, null, out uniqueFileName);
        }

        /// <summary>
        /// Nothing is created on disk: the path is only free at the moment of the check, and the
        /// chosen name also comes back through uniqueFileName.
        /// </summary>
        private static string NewFileInDirectory(string directoryPath, Guid? uniqueIdentifier, string baseName, string extension, out string uniqueFileName)
        {
            // Guid.Empty counts as absent; a given Guid wins over baseName, and a blank baseName
            // gets a random Guid with no extension appended.
            if (uniqueIdentifier != null && uniqueIdentifier != Guid.Empty)
                uniqueFileName = uniqueIdentifier.ToString();
            else if (string.IsNullOrWhiteSpace(baseName))
                uniqueFileName = Guid.NewGuid().ToString();
            else
            {
                baseName = RemoveInvalidFileNameChars(baseName);
                uniqueFileName = baseName + extension;
            }
            var path = System.IO.Path.Combine(directoryPath, uniqueFileName);
            var iteration = 1;
            // Both files and folders count as taken, so the name is free of either kind when the
            // loop ends.
            while (File.Exists(path) || Directory.Exists(path))
            {
                // Uses the cleaned baseName from above: with "report" and ".pdf", if "report.pdf"
                // exists it tries "report(1).pdf", then "report(2).pdf". Without a baseName each
                // round draws a new Guid.
                uniqueFileName = !string.IsNullOrEmpty(baseName)
                                     ? $"{baseName}({iteration}){extension}"
                                     : Guid.NewGuid().ToString();
                path = System.IO.Path.Combine(directoryPath, uniqueFileName);

                try
                {
                    // The FileInfo is built only to probe the length of the path; on
                    // PathTooLongException the path is cut to its first 148 characters and the
                    // loop checks that shortened path.
                    FileInfo fileInfo = new FileInfo(path);
                }
                catch (PathTooLongException)
                {
                    // Shorten directoryPath and try again.
                    path = path.Substring(0, 148);
                }
                iteration++;
            }
            return path;
        }
        /// <summary>
        /// Crée un répertoire. Si une erreur survient, ajoute un numéro à la fin et réessaye autant de fois que défini par nbRetry.
        /// </summary>
        /// <param name="baseDirectorypath">Chemin pour la création du répertoire</param>
        /// <param name="nbRetry">Nombre de tentative précisée en cas d'erreur</param>
        /// <returns>Null en cas d'erreur lors de la création du répertoire sinon retourne le répertoire désigné, tel que fourni à la création, peut être différent du paramètre suite aux retry.</returns>
        public static string CreateDirectory(string baseDirectorypath, int nbRetry = 50)
        {
            // The first loop picks a free name by appending a counter to the original text, so if
            // "C:\out" and "C:\out(1)" exist it uses "C:\out(2)". The second loop then tries to
            // create it: retry starts at 1, so at most nbRetry - 1 attempts are made, and an
            // nbRetry of 1 or less returns null without trying.
            int retry;
            var completepath = baseDirectorypath;

            var replaceIndex = 1;
            while (Directory.Exists(completepath))
            {
                completepath = $"{baseDirectorypath}({replaceIndex})";
                replaceIndex++;
            }
            retry = 1;
            // Attempt to create the directory
            while (!Directory.Exists(completepath) && retry < nbRetry)
            {
                try
                {
                    Directory.CreateDirectory(completepath);
                    return completepath;
                }
                catch (PathTooLongException exception)
                {
                    // Only a too-long path changes the candidate; any other exception retries the
                    // same path.
                    System.Console.WriteLine(exception.Message);
                    // Shorten directoryPath and try again.
                    completepath = completepath.Substring(0, 148);
                    retry++;
                }
                catch
                {
                    retry++;
                }
            }
            return null;
        }

        /// <summary>
        /// Always uses ".pdf" after the cleaned baseName, adding "(1)" and so on when the name is
        /// taken. A blank baseName gives a Guid name with no extension. Returns the written path,
        /// or null.
        /// </summary>
        public static string ByteArrayToFile(byte[] data, string baseName, string directory)
        {
            string uniqueFileName;
            return ByteArrayToFile(NewFileInDirectory(directory, baseName, ".pdf", out uniqueFileName), data);
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file; any exception gives null instead of the
        /// path.
        /// </summary>
        public static string ByteArrayToFile(string fileName, byte[] data)
        {
            try
            {
                FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                fs.Write(data, 0, data.Length);
                fs.Close();
                return fileName;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Supprime un dossier si le path fourni est un dossier, sinon supprime le fichier.
        /// </summary>
        /// <param name="path">Chemin du dossier ou du fichier a supprimer</param>
        /// <param name="nbRetry">Nombre de retentative avant abondon</param>
        /// <returns>Retourne 'true' si la suppression a abouti, 'false' sinon.</returns>
        public static bool DeletePath(string path, int nbRetry = 50)
        {
            // Non-directories, missing paths included, go to DeleteFile. For a directory its
            // contents are removed with no age filter, but the folder itself is kept.
            if (!IsDirectory(path))
                return DeleteFile(path, nbRetry);
            return DeleteFolderAndAllContent(path, false, null, nbRetry);
        }

        /// <summary>
        /// Supprime un dossier si le path fourni est un dossier, sinon supprime le fichier.
        /// </summary>
        /// <param name="path">Chemin du dossier ou du fichier a supprimer</param>
        /// <param name="nbRetry">Nombre de retentative avant abondon</param>
        /// <returns>Retourne 'true' si la suppression a abouti, 'false' sinon.</returns>
        public static bool DeletePath(string path, bool deleteRootFolderIfFolder, TimeSpan? min = null, int nbRetry = 50)
        {
            // Same routing as the overload above; min keeps items changed more recently than that
            // span, and deleteRootFolderIfFolder also removes the folder itself.
            if (!IsDirectory(path))
                return DeleteFile(path, nbRetry);
            return DeleteFolderAndAllContent(path, deleteRootFolderIfFolder, min, nbRetry);
        }

        /// <summary>
        /// Retries at once with no pause, for at most nbRetry attempts. A file that is absent from
        /// the start, or an nbRetry of zero, gives false without any attempt.
        /// </summary>
        private static bool DeleteFile(string spath, int nbRetry)
        {
            var retry = 0;
            while (File.Exists(spath) && retry < nbRetry)
            {
                try
                {
                    File.Delete(spath);
                    return true;
                }
                catch
                {
                    retry++;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes the top-level files, then empties each subfolder through a recursive call before
        /// deleting it. The retry counter is reset after each item, so each item gets up to nbRetry
        /// + 1 attempts. Errors while listing files or folders are swallowed and that step is
        /// skipped.
        /// </summary>
        private static bool DeleteFolderAndAllContent(string baseDirectorypath, bool deleteRootFolder, TimeSpan? min, int nbRetry)
        {
            if (!Directory.Exists(baseDirectorypath)) return false;
            var retry = 0;
            DirectoryInfo dir;
            try
            {
                dir = new DirectoryInfo(baseDirectorypath);
            }
            catch
            {
                dir = null;
            }

            if (dir == null) return false;
            FileInfo[] files;
            try
            {
                files = dir.GetFiles();
            }
            catch
            {
                files = null;
            }
            if (files != null)
            {
                // Get the files in the directory and remove them
                foreach (var file in files)
                {
                    var isDeleted = false;
                    // With min set, a file is deleted only when LastWriteTime + min is before now:
                    // with a one-hour span, a file written thirty minutes ago is kept.
                    if (min == null || file.LastWriteTime.Add(min.Value) < DateTime.Now)
                        while (!isDeleted && retry <= nbRetry)
                        {
                            try
                            {
                                file.Delete();
                                isDeleted = true;
                            }
                            catch
                            {
                                isDeleted = false;
                                retry++;
                            }
                        }
                    retry = 0;
                }
            }
            DirectoryInfo[] directories;
            try
            {
                directories = dir.GetDirectories();
            }
            catch
            {
                directories = null;
            }
            if (directories != null)
            {
                foreach (var directory in directories)
                {
                    // Remove the directory and all of its contents
                    DeleteFolderAndAllContent(directory.FullName, false, min, nbRetry);
                    // DirectoryInfo.Delete without recursion only works on an empty folder, so a
                    // subfolder still holding a file kept by the age filter stays, after its
                    // attempts are used up.
                    var isDeleted = false;
                    // Subfolders are aged by LastAccessTime, not by write time as files are.
                    if (min == null || directory.LastAccessTime.Add(min.Value) < DateTime.Now)
                        while (!isDeleted && retry <= nbRetry)
                        {
                            try
                            {
                                directory.Delete();
                                isDeleted = true;
                            }
                            catch
                            {
                                isDeleted = false;
                                retry++;
                            }
                        }
                    retry = 0;
                }
            }

            if (deleteRootFolder)
            {
                retry = 0;
                // The recursive Directory.Delete removes whatever remains, including items the age
                // filter kept.
                while (Directory.Exists(baseDirectorypath) && retry <= nbRetry)
                {
                    try
                    {
                        Directory.Delete(baseDirectorypath, true);
                    }
                    catch
                    {
                        retry++;
                    }
                }

                return Directory.Exists(baseDirectorypath) == false;
            }
            // Without root deletion, success means the root is now empty, so any item kept by min
            // gives false.
            return dir.GetFileSystemInfos().Length == 0;
        }

        /// <summary>
        /// Both source and destination folder must exist; the target is title + extension inside
        /// that folder, so extension needs its own leading dot. Returns the new path, or null.
        /// </summary>
        public static string MoveFileTo(string source, string destination, string title, string extension, int nbRetry = 100)
        {
            return File.Exists(source) && Directory.Exists(destination) ? MoveFile(source, System.IO.Path.Combine(destination, title + extension), nbRetry) : null;
        }

        /// <summary>
        /// Keeps the source's own name and extension, so "C:\in\a.txt" moved to "D:\out" becomes
        /// "D:\out\a.txt".
        /// </summary>
        public static string MoveFileTo(string source, string destination, int nbRetry = 100)
        {
            if (File.Exists(source) && Directory.Exists(destination))
            {
                var fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(source);
                var ext = System.IO.Path.GetExtension(source);
                return MoveFileTo(source, destination, fileNameWithoutExtension, ext, nbRetry);
            }
            return null;
        }

        /// <summary>
        /// Waits 30 ms between failed attempts and stops once the source no longer exists. The
        /// two-argument File.Move fails when the target already exists, so a taken name uses up
        /// every attempt: 100 retries wait about 3 seconds before giving null.
        /// </summary>
        private static string MoveFile(string source, string destination, int nbRetry)
        {
            var retry = 0;
            while (File.Exists(source) && retry < nbRetry)
            {
                try
                {
                    File.Move(source, destination);
                    return destination;
                }
                catch
                {
                    Thread.Sleep(30);
                    retry++;
                }
            }
            return null;
        }

        /// <summary>
        /// Stops as soon as the destination exists, so a destination that already exists gives
        /// false with no move attempted; attempts follow each other with no pause.
        /// </summary>
        public static bool MoveDirectoryTo(string source, string destination, int nbRetry = 50)
        {
            var retry = 0;
            while (!Directory.Exists(destination) && retry < nbRetry)
            {
                try
                {
                    Directory.Move(source, destination);
                    return true;
                }
                catch
                {
                    retry++;
                }
            }
            return false;
        }

        /// <summary>
        /// A directory gives the total length of all files in it and all its subfolders, so an
        /// empty tree gives 0. A file gives its length. Any failure, such as a missing file, gives
        /// null.
        /// </summary>
        public static long? GetSize(string path)
        {
            if (IsDirectory(path))
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(path);
                    return di.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                }
                catch
                {
                    return null;
                }
            }
            try
            {
                FileInfo fi = new FileInfo(path);
                return fi.Length;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Get the total free space on the drive identified by path
        /// </summary>
        /// <param name="path">Path where to search for the drive</param>
        /// <returns></returns>
        public static long GetTotalFreeSpace(string path)
        {
            // The root of the path is upper-cased and compared exactly with each DriveInfo.Name,
            // so "c:\temp" gives "C:\" and matches drive "C:\". A relative path, a null path, no
            // matching drive or any exception gives -1.
            long result = -1;
            try
            {
                string driveLetter = System.IO.Path.GetPathRoot(path).ToUpper();
                if (!string.IsNullOrWhiteSpace(driveLetter))
                {
                    result = DriveInfo.GetDrives().FirstOrDefault(o => o.Name.Equals(driveLetter))?.TotalFreeSpace ?? -1;
                }
            }
            catch
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Get the total size of the drive identified by path
        /// </summary>
        /// <param name="path">Path where to search for the drive</param>
        /// <returns></returns>
        public static long GetTotalSize(string path)
        {
            // Matches the drive as GetTotalFreeSpace does, but reads TotalSize, with the same -1
            // results.
            long result = -1;
            try
            {
                string driveLetter = System.IO.Path.GetPathRoot(path).ToUpper();
                if (!string.IsNullOrWhiteSpace(driveLetter))
                {
                    result = DriveInfo.GetDrives().FirstOrDefault(o => o.Name.Equals(driveLetter))?.TotalSize ?? -1;
                }
            }
            catch
            {
                result = -1;
            }
            return result;
        }

        public static bool IsFileLocked(string file)
        {
            return IsFileLocked(new FileInfo(file));
        }

        /// <summary>
        /// Tries an exclusive read-write open; any IOException, including FileNotFoundException for
        /// a missing file, counts as locked. Other exceptions, such as UnauthorizedAccessException,
        /// are not caught and reach the caller.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                // Closes a successful probe at once so the exclusive handle is released before
                // false is returned.
                stream?.Close();
            }
            return false;
        }
        /// <summary>
        /// Algo non securitaire, peu générer des erreurs.
        /// </summary>
        /// <param name="fullpath"></param>
        /// <returns></returns>
        public static string GetMd5HashFrompath(string fullpath)
        {
            // Reads the file through a 1,024,000-byte buffer and returns the 16-byte hash as
            // upper-case hex pairs joined by hyphens, 47 characters in all. Exceptions from
            // opening the file reach the caller.
            byte[] hash;
            using (FileStream stream = File.OpenRead(fullpath))
                using (MD5 md5 = MD5.Create())
                    using (BufferedStream bufferedStream = new BufferedStream(stream, 1024 * 1000))
                        hash = md5.ComputeHash(bufferedStream);

            return BitConverter.ToString(hash);
        }

        /// <summary>
        /// Offset zero creates or empties the file. Any other offset needs an existing file, and
        /// the write there replaces bytes already at that position or extends the file. Chunks of
        /// 4096 sent at offsets 0, 4096 and 8192 rebuild a 12,288-byte file. FileShare.Read lets
        /// readers open the file during the write.
        /// </summary>
        public static int AppendChunk(string fileFullPath, byte[] buffer, long offset)
        {
            if (offset == 0)
                File.Create(fileFullPath).Close();

            using (var stream = new FileStream(fileFullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
            {
                stream.Seek(offset, SeekOrigin.Begin);
                stream.Write(buffer, 0, buffer.Length);
            }

            return buffer.Length;
        }

        /// <summary>
        /// Returns null only when offset is past the end; an offset equal to the length gives an
        /// empty array. A single Read call fills the buffer, so for a 10,000-byte file, offset 8192
        /// and size 4096, the result holds 1808 bytes.
        /// </summary>
        public static byte[] GetChunk(string fileFullPath, long offset, int bufferSize)
        {
            int successBytesNum;
            var buffer = new byte[bufferSize];

            using (var stream = new FileStream(fileFullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                if (offset > stream.Length)
                    return null; // end of file already

                stream.Seek(offset, SeekOrigin.Begin);
                successBytesNum = stream.Read(buffer, 0, bufferSize);
            }

            if (successBytesNum != bufferSize) // copy only correctly read bytes if final chunk
            {
                var correctBuffer = new byte[successBytesNum];
                Array.Copy(buffer, correctBuffer, successBytesNum);

                return correctBuffer;
            }

            return buffer;
        }

        /// <summary>
        /// Scales the measured speed to the preferred duration and clamps it between 4096 and
        /// maxRequestLength. Example: 1,000,000 bytes in 500 ms is 2000 bytes per millisecond,
        /// times 800 gives 1,600,000. A zero elapsed time with a positive chunk gives infinity,
        /// which the clamp caps at maxRequestLength.
        /// </summary>
        public static int GetChunkSize(DateTime startTime, int actualChunkSize, int maxRequestLength = 2048000, int preferredTransferDuration = 800)
        {
            double elapsedMs = DateTime.Now.Subtract(startTime).TotalMilliseconds;
            double bytesPerMs = (double)actualChunkSize / elapsedMs;
            double result = bytesPerMs * preferredTransferDuration;

            return (int)Math.Min(maxRequestLength, Math.Max(4096, result));
        }
        /// <summary>
        /// A missing source returns silently. Top-level files are copied with overwrite off, so a
        /// file already at the target raises IOException. Subfolders are copied by recursion only
        /// when copySubDirectories is true.
        /// </summary>
        public static void CopyDirectory(string sourceDirectory, string destinationDirectory, bool copySubDirectories)
        {
            DirectoryInfo diSource = new DirectoryInfo(sourceDirectory);

            if (diSource.Exists == false)
                return;

            // The subfolder list is taken before the destination is created, so a destination
            // created inside the source is not in it.
            DirectoryInfo[] diSourceSubDirectory = diSource.GetDirectories();

            if (!Directory.Exists(destinationDirectory))
                Directory.CreateDirectory(destinationDirectory);

            FileInfo[] fileArray = diSource.GetFiles();

            foreach (FileInfo file in fileArray)
            {
                string destFile = Path.Combine(destinationDirectory, file.Name);
                file.CopyTo(destFile, false);
            }

            if (copySubDirectories)
            {
                foreach (DirectoryInfo subDir in diSourceSubDirectory)
                {
                    string destSubDir = Path.Combine(destinationDirectory, subDir.Name);
                    //Appel récursif de la méthode de copie
                    CopyDirectory(subDir.FullName, destSubDir, copySubDirectories);
                }
            }
        }
    }
}
