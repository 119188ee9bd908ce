/*
 * Holds the metadata of one stored file: storage directory, size, checksum, creation time,
 * extension, display name, storage name and comment. Several file DTOs derive from it.
 */
using System;

namespace Vellevex.ERP.Model.DTO
{
    public class AppFileToEdit
    {
        public int? Id { get; set; }
        public int? StorageDirectoryId { get; set; }
        public long? Size { get; set; }
        public string Checksum { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string Extension { get; set; }
        public string Name { get; set; }
        public string StorageName { get; set; }
        public string Comment { get; set; }
    }
}
