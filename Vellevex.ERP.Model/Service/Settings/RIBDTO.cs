/*
 * Request and response shapes for RIB records: delete, load for editing, save and search, each
 * built on the shared base request and response types.
 */
using Fenvanex.Framework.Net.Core.Extensions;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Settings
{
    public class RIBDeleteRequest : BaseDeleteRequest
    {
    }

    public class RIBDeleteResponse : BaseDeleteResponse
    {
        public RIBDeleteResponse(DeleteAction deleteAction) 
            : base(deleteAction)
        {
        }
    }

    public class RIBGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class RIBGetForEditResponse : BaseGetByIdResponse<RIBToEdit>
    {

    }

    public class RIBSaveRequest : BaseSaveRequest<RIBToEdit>
    {
    }

    public class RIBSaveResponse : BaseSaveResponse
    {
    }

    public class RIBsSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// Both filters are nullable, so a search can leave the active state, the id list, or both
        /// unset.
        /// </summary>
        public Boolean? IsActive { get; set; }
        public Int32[]? RIBsIds { get; set; }
    }

    public class RIBsSearchResponse : BaseSearchResponse<RIBToList>
    {
    }
}
