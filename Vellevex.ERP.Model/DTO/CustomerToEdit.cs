/*
 * Editable customer record with identity, payment mode, category, VAT rate and RIB links, and
 * contact details. Its addresses and contacts are held as list views.
 */
using System.Collections.Generic;

namespace Vellevex.ERP.Model.DTO
{
    public class CustomerToEdit
    {
        public int? Id { get; set; }
        public bool IsActive { get; set; }
        public string LegalStatus { get; set; }
        public string Name { get; set; }
        public string CustomerCode { get; set; }
        /// <summary>
        /// Recomputed from CustomerCode on every read; it has no setter, so it cannot be assigned.
        /// </summary>
        public string AccountingCode => GetCustomerAccountingCode(CustomerCode);
        public int? PaymentModeId { get; set; }
        public int? CustomerCategoryId { get; set; }
        public int? VATRateId { get; set; }
        public string Siret { get; set; }
        public int? RibId { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public IEnumerable<AddressToList> Addresses { get; set; }
        public IEnumerable<ContactToList> Contacts { get; set; }

        /// <summary>
        /// Prefixes C to the code, so 123 gives C123, and a null code gives just C.
        /// </summary>
        public static string GetCustomerAccountingCode(string customerCode)
        {
            return "C" + (customerCode ?? string.Empty);
        }
    }
}
