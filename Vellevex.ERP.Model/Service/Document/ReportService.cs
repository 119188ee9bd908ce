using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Document
{
    public class QuotationPrintPreviewRequest : BaseReportRequest
    {
        /// <summary>
        /// Nullable, so a request can be built without an item.
        /// </summary>
        public QuotationToEdit? ItemToPrint { get; set; }

        /// <summary>
        /// Indique s'il faut concaténer les pdfs joints dans le document généré, ou non
        /// </summary>
        public bool IncludeMergedDocuments { get; set; }
    }
    public class QuotationPrintPreviewResponse : BaseReportResponse
    {
    }
}

namespace Vellevex.ERP.Model.Service.Article
{
    /// <summary>
    /// Declared in this file but under the Article namespace, not Document.
    /// </summary>
    public class PrintTestReportRequest : BaseReportRequest
    {
    }
    public class PrintTestReportResponse : BaseReportResponse
    {
    }
}
