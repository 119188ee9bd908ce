/*
 * Request and response shapes for VAT rates: delete, load for editing, save and search, each built
 * on the shared base request and response types.
 */
using Fenvanex.Framework.Net.Core.Extensions;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Settings
{
    public class VATRateDeleteRequest : BaseDeleteRequest
    {
    }

    public class VATRateDeleteResponse : BaseDeleteResponse
    {
        public VATRateDeleteResponse(DeleteAction deleteAction) 
            : base(deleteAction) 
        {
        }
    }

    public class VATRateGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class VATRateGetForEditResponse : BaseGetByIdResponse<VATRateToEdit>
    {

    }

    public class VATRateSaveRequest : BaseSaveRequest<VATRateToEdit>
    {
    }

    public class VATRateSaveResponse : BaseSaveResponse
    {
    }

    public class VATRateSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// Both filters are nullable, so a search can leave the active state, the id list, or both
        /// unset.
        /// </summary>
        public Boolean? IsActive { get; set; }
        public Int32[]? VATRatesIds { get; set; }
    }

    public class VATRateSearchResponse : BaseSearchResponse<VATRateToList>
    {
    }
}
