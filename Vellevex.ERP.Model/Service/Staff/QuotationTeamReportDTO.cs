/*
 * Load and save shapes for a quotation team report.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Staff
{
    /// <summary>
    /// Adds ReportDate and QuotationId to the fields inherited from the base request.
    /// </summary>
    public class QuotationTeamReportGetForEditRequest : BaseGetByIdRequest
    {
        public DateTime ReportDate { get; set; }
        public Int32 QuotationId { get; set; }
    }

    public class QuotationTeamReportGetForEditResponse : BaseGetByIdResponse<QuotationTeamReportToEdit>
    {
    }

    public class QuotationTeamReportSaveRequest : BaseSaveRequest<QuotationTeamReportToEdit>
    {
    }

    public class QuotationTeamReportSaveResponse : BaseSaveResponse
    {
    }

}
