/*
 * Customer row that carries its linked payment mode, VAT rate, category, Rib, contacts and
 * addresses, and flattens the contact and address lists into strings. The filter strings join
 * every field of every item with spaces for text search. The datagrid strings show only the first
 * item's short form. The tooltip strings join each item's full form separated by a blank line, and
 * return null when there is nothing to show.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Vellevex.ERP.Model.DTO
{
    public class CustomerToList : ObjectWithId
    {
        public bool IsActive { get; set; }

        public int? Entity_Id { get; set; }

        public string? LegalStatus { get; set; }

        public string? Name { get; set; }

        /// <summary>
        /// Trim drops the space when LegalStatus is null, so a null status and Name "Nord" give
        /// "Nord".
        /// </summary>
        public string DisplayedName => $"{LegalStatus} {Name}".Trim();

        public string? CustomerCode { get; set; }

        public string? AccountingCode { get; set; }

        public PaymentModeToList? PaymentMode { get; set; }

        public VATRateToList? VATRate { get; set; }

        public CustomerCategoryToList? Category { get; set; }

        public string? Siret { get; set; }

        public RIBToList? Rib { get; set; }

        public string? Phone { get; set; }

        public string? Email { get; set; }

        public List<ContactToList>? Contacts { get; set; }
        public string? ContactsFilterString
        {
            get
            {
                // The == true test treats a null list and an empty list alike, both giving an
                // empty string.
                if (this.Contacts?.Any() == true)
                {
                    // string.Join turns null fields into empty strings, so missing values leave
                    // doubled spaces rather than throwing.
                    return string.Join(' ',
                        this.Contacts.Select(c => string.Join(' ',
                            c.Name,
                            c.Function,
                            c.Phone,
                            c.Mobile,
                            c.Email)));
                }

                return string.Empty;
            }
        }

        public string ContactsForDisplayInDatagrid
        {
            get
            {
                if (this.Contacts?.Any() == true)
                {
                    // Only the first contact's short form is shown, whatever the list length.
                    return this.Contacts.FirstOrDefault()?.ContactForDisplayInDatagrid ?? string.Empty;
                }

                return string.Empty;
            }
        }

        public string? ContactsForToolTip
        {
            get
            {
                if (Contacts?.Any() == true)
                {
                    // Contacts are separated by an empty line; the Trim then drops line breaks at
                    // both ends, such as those left when the first or last contact has an empty
                    // tooltip.
                    string tooltip = string.Join(Environment.NewLine + Environment.NewLine, Contacts.Select(o => o.ContactForToolTip ?? string.Empty));
                    tooltip = tooltip.Trim(Environment.NewLine.ToCharArray());
                    // An all-empty result returns null rather than an empty string, unlike the
                    // datagrid properties.
                    if (!string.IsNullOrEmpty(tooltip))
                        return tooltip;
                }

                return null;
            }
        }

        /// <summary>
        /// Uses the first contact's name, or null when there are no contacts.
        /// </summary>
        public string? ContactForQuotation => Contacts?.FirstOrDefault()?.Name;

        /// <summary>
        /// Both of these always return null.
        /// </summary>
        public string? ContactForBilling => null;
        public string? ContactForDelivery => null;

        public List<AddressToList>? Addresses { get; set; }

        public string? AddressesFilterString
        {
            get
            {
                if (this.Addresses?.Any() == true)
                {
                    return string.Join(' ',
                        this.Addresses.Select(a => string.Join(' ',
                            a.Name,
                            a.Address,
                            a.AdditionalAddress,
                            a.ZipCode,
                            a.City)));
                }

                return string.Empty;
            }
        }

        public string AddressesForDisplayInDatagrid
        {
            get
            {
                if (this.Addresses?.Any() == true)
                {
                    // Only the first address's zip-and-city line is shown.
                    return this.Addresses.FirstOrDefault()?.AddressForDisplayInDatagrid ?? string.Empty;
                }

                return string.Empty;
            }
        }

        public string? AddressesForToolTip
        {
            get
            {
                if (Addresses?.Any() == true)
                {
                    // No trim follows here, so an address with an empty DisplayedAddress still
                    // leaves its blank-line separator in the result.
                    var tooltip = string.Join(Environment.NewLine + Environment.NewLine, Addresses.Select(o => o.AddressForToolTip ?? string.Empty));
                    // The joined text is empty only for a single address with no parts, and then
                    // null is returned.
                    if (!string.IsNullOrEmpty(tooltip))
                        return tooltip;
                }

                return null;
            }
        }
    }
}
