/*
 * Delete request naming an invoice and one of its application files.
 */
namespace Vellevex.ERP.Model.Service.Document
{
	public class InvoiceSpecificAppFileDeleteRequest
    {
        public int InvoiceId { get; set; }
        public int AppFileId { get; set; }
    }
}
