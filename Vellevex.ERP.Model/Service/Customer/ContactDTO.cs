/*
 * Request and response shapes for contact delete, load-for-edit, save and search, each built on
 * the shared base request and response types with the contact edit or list model as the type
 * argument.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Customer
{
    public class ContactDeleteRequest : BaseDeleteRequest
    {

    }

    public class ContactDeleteResponse : BaseDeleteResponse
    {
        /// <summary>
        /// Passes the delete outcome straight to the base response constructor and keeps no state
        /// of its own.
        /// </summary>
        public ContactDeleteResponse(DeleteAction deleteAction) 
            : base(deleteAction)
        {
        }

    }

    public class ContactGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class ContactGetForEditResponse : BaseGetByIdResponse<ContactToEdit>
    {
    }

    public class ContactSaveRequest : BaseSaveRequest<ContactToEdit>
    {
    }

    public class ContactSaveResponse : BaseSaveResponse
    {

    }

    public class ContactsSearchRequest : BaseSearchRequest
    {
        public int? CustomerId { get; set; }
        public bool? IsActive { get; set; }
        public int[]? ContactsIds { get; set; }

    }

    public class ContactsSearchResponse : BaseSearchResponse<ContactToList>
    {
    }
}
