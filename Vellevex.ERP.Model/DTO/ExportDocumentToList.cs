/*
 * Links an invoice to an export batch and to the file that holds it.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class ExportDocumentToList : ObjectWithId
    {
        public int? InvoiceId { get; set; }
        public int? ExportId { get; set; }
        public string InvoiceNumber { get; set; }
        public int? OriginalAppFileId { get; set; }
        public string Extension { get; set; }
    }

}
