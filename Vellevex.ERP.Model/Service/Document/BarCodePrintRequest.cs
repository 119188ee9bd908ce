/*
 * Report request listing the article and kit ids to print barcodes for, plus an optional movement
 * type.
 */
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.Service.Document
{
	public class BarCodePrintRequest : BaseReportRequest
	{
		public int[] ArticleIds { get; set; }
		public int[] KitIds { get; set; }
		public MovementType? MovementType { get; set; }
	}
}
