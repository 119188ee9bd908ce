/*
 * Formats byte counts with French octet units and renames a file in its own folder, keeping or
 * changing its extension.
 */
using System;
using System.IO;

namespace Vellevex.ERP.Model.Extensions
{
    public static class FileSizeExtensions
    {
        private static readonly string[] BYTE_SIZES = { "o", "Ko", "Mo", "Go", "To", "Po", "Eo" };

        public static string BytesToString(this long byteCount)
        {
            // Zero is handled first because Log(0) is negative infinity. This string has no space
            // before the unit.
            if (byteCount == 0)
                return "0" + BYTE_SIZES[0];

            long positiveBytes = Math.Abs(byteCount);

            // place picks the unit. For 1536 bytes, floor(log base 1024 of 1536) = 1 and 1536 /
            // 1024 = 1.5, giving "1.5 Ko".
            int place = Convert.ToInt32(Math.Floor(Math.Log(positiveBytes, 1024)));
            double num = Math.Round(positiveBytes / Math.Pow(1024, place), 2);

            return $"{Math.Sign(byteCount) * num} {BYTE_SIZES[place]}";
        }

        public static string BytesToMegaOctets(this long byteCount)
        {
            double mo = byteCount / 1024.0 / 1024.0;

            string label = BYTE_SIZES[2];

            // Always in Mo, with more decimals for small sizes so they do not show as zero: 512
            // bytes prints "0.0005 Mo".
            if(byteCount <= 1024)
                return mo.ToString("N4") + " " + label;

            if (byteCount <= 10240)
                return mo.ToString("N3") + " " + label;

            return mo.ToString("N2") + " " + label;
        }

        /// <summary>
        /// Renames to newName with the old extension, refusing a name with invalid characters or an
        /// existing target, then changes the extension with a second move when one is given. On a
        /// refusal or an exception it returns the FileInfo's current full name, which a successful
        /// first MoveTo has already updated.
        /// </summary>
        public static string Rename(this FileInfo fileInfo, string newName, string newExtension = null)
        {
            if (fileInfo != null && fileInfo.Directory != null)
            {
                var fileDirectoryPath = fileInfo.Directory.FullName;
                var oldExtension = Path.GetExtension(fileInfo.FullName);

                // Joined with a backslash, so the path uses the Windows separator.
                var newFilePath = fileDirectoryPath + @"\" + newName + oldExtension;

                if (newName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && !System.IO.File.Exists(newFilePath))
                {
                    try
                    {
                        fileInfo.MoveTo(newFilePath);

                        if (!string.IsNullOrWhiteSpace(newExtension))
                        {
                            newFilePath = Path.ChangeExtension(newFilePath, newExtension);
                            fileInfo.MoveTo(newFilePath);
                        }
                        return newFilePath;                        
                    }
                    catch
                    {
                    }
                }
            }

            return fileInfo?.FullName;
        }
    }
}
