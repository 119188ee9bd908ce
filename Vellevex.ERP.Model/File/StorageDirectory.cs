/*
 * Storage location with an id, a title, a path and whether it is the default.
 */
namespace Vellevex.ERP.Model.File
{
    public class StorageDirectory
    {
        public int? Id { get; set; }
        public string Title { get; set; }
        public string Path { get; set; }
        public bool IsDefault { get; set; }
    }
}
