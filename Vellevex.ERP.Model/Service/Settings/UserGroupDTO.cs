/*
 * Request and response shapes for loading, saving and searching user groups, each derived from the
 * shared base types.
 */
using Fenvanex.Framework.Net.Core.Extensions;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Settings
{
    public class UserGroupGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class UserGroupGetForEditResponse : BaseGetByIdResponse<UserGroupToEdit>
    {

    }

    public class UserGroupSaveRequest : BaseSaveRequest<UserGroupToEdit>
    {
    }

    public class UserGroupSaveResponse : BaseSaveResponse
    {
    }

    public class UserGroupsSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// A nullable array of ids, so a search can leave it unset.
        /// </summary>
        public Int32[]? UserGroupsIds { get; set; }
    }

    public class UserGroupsSearchResponse : BaseSearchResponse<UserGroupToList>
    {
    }
}
