/*
 * A version number with Major, Minor and Build parts and an optional Revision.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class VersionToEdit
    {
        public int? Id { get; set; }
        public int Major { get; set; }
        public int Minor { get; set; }
        public int? Revision { get; set; }
        public int Build { get; set; }
    }
}
