/*
 * Contracts for files attached to one quotation. Save and search use the shared base request
 * types, while loading and deleting a link name it by the pair of quotation id and file id.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Document
{
    #region QuotationSpecificAppFile
    public class QuotationSpecificAppFileSaveRequest : BaseSaveRequest<QuotationSpecificAppFileToEdit>
    {

    }
    public class QuotationSpecificAppFileSaveResponse : BaseSaveResponse
    {

    }

    public class QuotationSpecificAppFileGetForEditRequest
    {
        public int QuotationId { get; set; }
        public int AppFileId { get; set; }
    }
    public class QuotationSpecificAppFileGetForEditResponse : BaseGetByIdResponse<QuotationSpecificAppFileToEdit>
    {

    }

    public class QuotationSpecificAppFileDeleteRequest
    {
        public int QuotationId { get; set; }
        public int AppFileId { get; set; }
    }
    public class QuotationSpecificAppFileDeleteResponse : BaseDeleteResponse
    {
        /// <summary>
        /// Hands the DeleteAction to BaseDeleteResponse unchanged.
        /// </summary>
        public QuotationSpecificAppFileDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
        {
        }

    }

    public class QuotationSpecificAppFileSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// Non-nullable, so a search left without it uses quotation id 0.
        /// </summary>
        public int QuotationId { get; set; }
    }
    public class QuotationSpecificAppFileSearchResponse : BaseSearchResponse<QuotationSpecificAppFileToList>
    {

    }
    #endregion
}
