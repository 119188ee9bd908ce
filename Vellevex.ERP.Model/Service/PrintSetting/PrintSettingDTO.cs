/*
 * Request and response shapes for print settings, which are looked up by DocumentType rather than
 * by a numeric id. The preview request carries a full PrintSettingToEdit and pairs with the base
 * report request and response types.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.PrintSetting
{
    public class PrintSettingGetForEditRequest
    {
        public DocumentType DocumentType { get; set; }
    }

    public class PrintSettingGetForEditResponse : BaseGetByIdResponse<PrintSettingToEdit>
    {
    }

    public class PrintSettingPreviewRequest : BaseReportRequest
    {
        public PrintSettingToEdit PrintSetting { get; set; }
    }

    public class PrintSettingPreviewResponse : BaseReportResponse
    {
    }

    public class PrintSettingSaveRequest : BaseSaveRequest<PrintSettingToEdit>
    {
    }

    public class PrintSettingSaveResponse : BaseSaveResponse
    {
    }

    public class PrintSettingSearchRequest
    {
        /// <summary>
        /// Nullable, so a search can leave the document type unset.
        /// </summary>
        public DocumentType? DocumentType { get; set; }
    }

    /// <summary>
    /// Does not derive from a base search response, and Items is null until assigned.
    /// </summary>
    public class PrintSettingSearchResponse
    {
        public IEnumerable<PrintSettingToList> Items { get; set; }
    }
}
