/*
 * Report request carrying the invoice to print, whether merged documents are included, and the
 * print type, which is Preview unless a caller sets another.
 */
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.DTO;


namespace Vellevex.ERP.Model.Service.Document
{
	public class InvoicePrintPreviewRequest : BaseReportRequest
	{
		public InvoiceToEdit ItemToPrint { get; set; }
		public bool IncludeMergedDocuments { get; set; }
		public DocumentPrintType PrintType { get; set; } = DocumentPrintType.Preview;
	}
}
