/*
 * Request and response shapes for address operations: delete, search, load for editing, save, and
 * setting an address's customer-default flag. Most pair a request with a response derived from
 * shared base types. The default-flag request stands alone and carries only the address id and the
 * flag.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Customer
{
    public class AddressDeleteRequest : BaseDeleteRequest
    {

    }

    public class AddressDeleteResponse : BaseDeleteResponse
    {
        public AddressDeleteResponse(DeleteAction deleteAction) 
            : base(deleteAction)
        {
        }

    }

    public class AddressesSearchRequest : BaseSearchRequest
    {
        public int? CustomerId { get; set; }
        public bool? IsActive { get; set; }
        /// <summary>
        /// A nullable array of ids, so a search can leave it unset.
        /// </summary>
        public int[]? AdressesIds { get; set; }

    }

    public class AddressesSearchResponse : BaseSearchResponse<AddressToList>
    {
    }

    public class AddressGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class AddressGetForEditResponse : BaseGetByIdResponse<AddressToEdit>
    {
    }

    public class AddressSaveRequest : BaseSaveRequest<AddressToEdit>
    {
    }

    public class AddressSaveResponse : BaseSaveResponse
    {

    }

    /// <summary>
    /// Does not derive from a base request, so the target address is named only by AddressId.
    /// </summary>
    public class AddressUpdateCustomerDefaultRequest
    {
        public Int32 AddressId { get; set; }
        public Boolean IsCustomerDefault { get; set; }
    }

    public class AddressUpdateCustomerDefaultResponse : BaseResponse
    {
    }
}
