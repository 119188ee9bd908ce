/*
 * Report request carrying the dunning to print and the print type, which is Preview unless a
 * caller sets another.
 */
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.Service.Document
{
	public class InvoiceDunningPrintPreviewRequest : BaseReportRequest
	{
		public InvoiceDunningToEdit ItemToPrint { get; set; }
		public DocumentPrintType PrintType { get; set; } = DocumentPrintType.Preview;
	}
}
