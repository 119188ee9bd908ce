/*
 * Holds AppFile's fields plus the storage directory path, from which the full storage file path is
 * built.
 */
using System;
using System.IO;

namespace Vellevex.ERP.Model.File
{
    public class AppFileForDownload
    {
        public int? Id { get; set; }

        public int? StorageDirectoryId { get; set; }

        public long? Size { get; set; }

        public string Checksum { get; set; }

        public DateTime? CreatedDate { get; set; }

        public string Extension { get; set; }

        public string Name { get; set; }

        public string StorageName { get; set; }

        public string StorageDirectoryPath { get; set; }

        /// <summary>
        /// Null parts become empty strings so Path.Combine never receives null; when both are
        /// missing the result is empty.
        /// </summary>
        public string StorageFilePath { get { return Path.Combine(StorageDirectoryPath ?? "", StorageName ?? ""); } }
    }
}
