/*
 * Request naming an invoice and one of its application files to edit.
 */
namespace Vellevex.ERP.Model.Service.Document
{
	public class InvoiceSpecificAppFileGetForEditRequest
    {
        public int InvoiceId { get; set; }
        public int AppFileId { get; set; }
	}
}
