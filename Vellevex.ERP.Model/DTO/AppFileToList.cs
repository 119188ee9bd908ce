/*
 * Abstract base for file rows, holding storage and metadata fields plus derived text: a readable
 * size from BytesToString, the name joined to its extension, and whether a non-blank comment
 * exists.
 */
using System.ComponentModel.DataAnnotations;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.Model.DTO
{
    public abstract class AppFileToList : ObjectWithId
    {
        public int? StorageDirectoryId { get; set; }
        public long? Size { get; set; }
        public string? SizeDisplay => Size?.BytesToString();
        public string? Checksum { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string? Extension { get; set; }
        public string? Name { get; set; }
        /// <summary>
        /// No separator is inserted, so a dot appears only if Extension holds one.
        /// </summary>
        public string NameWithExtension => Name + Extension;
        public string? StorageName { get; set; }
        public string? Comment { get; set; }
        public bool HasComment => !string.IsNullOrWhiteSpace(Comment);
    }
}
