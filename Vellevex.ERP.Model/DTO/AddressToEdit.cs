/*
 * Carries the editable fields of one address, tied to a customer through CustomerId, with flags
 * for active state and for use as the customer's default, billing or delivery address.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class AddressToEdit
    {
        public int? Id { get; set; }
        public int? CustomerId { get; set; }
        public bool IsActive { get; set; }
        public bool IsCustomerDefault { get; set; }
        public bool IsCustomerBilling { get; set; }
        public bool IsCustomerDelivery { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string AdditionalAddress { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
    }
}
