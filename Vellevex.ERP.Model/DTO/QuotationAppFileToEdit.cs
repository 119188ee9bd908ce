/*
 * Joins a quotation to a stored file by id, with an IsMerged flag.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class QuotationAppFileToEdit
    {
        public int? QuotationId { get; set; }
        public int? AppFileId { get; set; }
        public bool IsMerged { get; set; }
    }
}
