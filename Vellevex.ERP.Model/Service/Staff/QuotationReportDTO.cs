/*
 * Request and response shapes for quotation reports: delete, load for editing, save and search,
 * each built on the shared base request and response types.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Staff
{
    public class QuotationReportDeleteRequest : BaseDeleteRequest
    {
    }

    public class QuotationReportDeleteResponse : BaseDeleteResponse
    {
        public QuotationReportDeleteResponse(DeleteAction deleteAction)
            : base(deleteAction)
        {
        }
    }

    public class QuotationReportGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class QuotationReportGetForEditResponse : BaseGetByIdResponse<QuotationReportToEdit>
    {

    }

    public class QuotationReportSaveRequest : BaseSaveRequest<QuotationReportToEdit>
    {
    }

    public class QuotationReportSaveResponse : BaseSaveResponse
    {
    }

    public class QuotationReportSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// These dates are non-nullable, so when not set they hold DateTime.MinValue.
        /// </summary>
        public DateTime DateBegin { get; set; }
        public DateTime DateEnd { get; set; }
        /// <summary>
        /// The id arrays have no initializer and stay null until assigned.
        /// </summary>
        public Int32[] QuotationIds { get; set; }
        public Int32[] StaffIds { get; set; }
    }

    public class QuotationReportSearchResponse : BaseSearchResponse<QuotationReportToList>
    {

    }
}
