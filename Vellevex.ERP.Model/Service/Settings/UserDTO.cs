/*
 * Request and response shapes for loading, saving and searching users.
 */
using Fenvanex.Framework.Net.Core.Extensions;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Settings
{
    public class UserGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class UserGetForEditResponse : BaseGetByIdResponse<UserToEdit>
    {

    }

    public class UserSaveRequest : BaseSaveRequest<UserToEdit>
    {
    }

    public class UserSaveResponse : BaseSaveResponse
    {
    }

    public class UsersSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// A nullable array of ids, so a search can leave it unset.
        /// </summary>
        public Int32[]? UsersIds { get; set; }
        /// <summary>
        /// A plain Boolean, unlike the nullable filters elsewhere, so it is false unless set.
        /// </summary>
        public Boolean OnlyForQuotations { get; set; }
    }

    public class UsersSearchResponse : BaseSearchResponse<UserToList>
    {
    }
}
