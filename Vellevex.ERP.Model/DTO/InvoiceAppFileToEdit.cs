/*
 * Joins an invoice to a stored file by id, with an IsMerged flag.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceAppFileToEdit
    {
        public int? InvoiceId { get; set; }
        public int? AppFileId { get; set; }
        public bool IsMerged { get; set; }
    }
}
