/*
 * Request and response shapes for payment modes: delete, load for editing, save and search, each
 * built on the shared base request and response types.
 */
using Fenvanex.Framework.Net.Core.Extensions;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Settings
{
    public class PaymentModeDeleteRequest : BaseDeleteRequest
    {
    }

    public class PaymentModeDeleteResponse : BaseDeleteResponse
    {
        public PaymentModeDeleteResponse(DeleteAction deleteAction) :
            base(deleteAction)
        {
        }
    }

    public class PaymentModeGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class PaymentModeGetForEditResponse : BaseGetByIdResponse<PaymentModeToEdit>
    {

    }

    public class PaymentModeSaveRequest : BaseSaveRequest<PaymentModeToEdit>
    {
    }

    public class PaymentModeSaveResponse : BaseSaveResponse
    {
    }

    public class PaymentModesSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// Nullable, so a search can leave the active state unset.
        /// </summary>
        public Boolean? IsActive { get; set; }
        /// <summary>
        /// A nullable array of ids, so a search can leave it null or send any number of ids.
        /// </summary>
        public Int32[]? PaymentModesIds { get; set; }
    }

    public class PaymentModesSearchResponse : BaseSearchResponse<PaymentModeToList>
    {
    }
}
