/*
 * Request and response shapes for files attached to a customer: delete, load for editing and save.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Customer
{
    /// <summary>
    /// Not derived from the base delete request, because a file is named by the pair of CustomerId
    /// and AppFileId rather than by a single id.
    /// </summary>
    public class CustomerAppFileDeleteRequest 
    {
        public int CustomerId { get; set; }
        public int AppFileId { get; set; }
    }

    public class CustomerAppFileDeleteResponse : BaseDeleteResponse
    {
        public CustomerAppFileDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
        {
        }
    }

    public class CustomerAppFileGetForEditRequest
    {
        public int CustomerId { get; set; }
        public int AppFileId { get; set; }
    }

    public class CustomerAppFileGetForEditResponse : BaseGetByIdResponse<CustomerAppFileToEdit>
    {
    }

    public class CustomerAppFileSaveRequest : BaseSaveRequest<CustomerAppFileToEdit>
    {
    }

}
