/*
 * Holds one customer address as a flat row and builds text versions of it for display.
 * DisplayedAddress stacks the street line, the extra line and a zip-and-city line with
 * Environment.NewLine, skipping null parts. AddressForDisplayInDatagrid keeps only the
 * zip-and-city line, and AddressForToolTip reuses DisplayedAddress.
 */
using System.ComponentModel.DataAnnotations;

namespace Vellevex.ERP.Model.DTO
{
    public class AddressToList : ObjectWithId
    {
        public int? CustomerId { get; set; }
        public bool IsActive { get; set; }
        public bool IsCustomerDefault { get; set; }
        public bool IsCustomerBilling { get; set; }
        public bool IsCustomerDelivery { get; set; }

        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? AdditionalAddress { get; set; }
        public string? ZipCode { get; set; }
        public string? City { get; set; }
        /// <summary>
        /// Trim removes the joining space when either part is null, so ZipCode "75001" with City
        /// null gives "75001".
        /// </summary>
        public string ZipCodeWithCity => (ZipCode + " " + City).Trim();
        public string? Country { get; set; }

        public string DisplayedAddress
        {
            get
            {
                string displayedAddress = string.Empty;

                // Only null parts are skipped; an empty string still adds its line break.
                if (Address != null)
                    displayedAddress += Address + Environment.NewLine;
                if (AdditionalAddress != null)
                    displayedAddress += AdditionalAddress + Environment.NewLine;

                string cityLine = string.Empty;
                if (ZipCode != null)
                    cityLine += ZipCode + " ";
                if (City != null)
                    cityLine += City + " ";
                if (!string.IsNullOrEmpty(cityLine))
                    displayedAddress += cityLine.TrimEnd(' ') + Environment.NewLine;

                // TrimEnd on the newline characters drops the break added after the last part;
                // with every part null the result is an empty string.
                return displayedAddress.TrimEnd(Environment.NewLine.ToCharArray());
            }
        }

        public string AddressForDisplayInDatagrid
        {
            get
            {
                string displayedAddress = string.Empty;

                string cityLine = string.Empty;
                if (ZipCode != null)
                    cityLine += ZipCode + " ";
                if (City != null)
                    cityLine += City + " ";
                // ZipCode "75001" and City "Paris" give "75001 Paris"; the newline added here is
                // removed by the TrimEnd below.
                if (!string.IsNullOrEmpty(cityLine))
                    displayedAddress += cityLine.TrimEnd(' ') + Environment.NewLine;

                return displayedAddress.TrimEnd(Environment.NewLine.ToCharArray());
            }
        }

        public string AddressForToolTip => DisplayedAddress ?? string.Empty;
    }
}
