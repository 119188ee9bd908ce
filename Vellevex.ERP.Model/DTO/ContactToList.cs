/*
 * Contact row for a customer with two text forms: a short "Name (Function)" for grids, and a
 * multi-line tooltip that adds labelled phone, mobile and email lines. Null or empty fields are
 * skipped in both.
 */
using System.ComponentModel.DataAnnotations;

namespace Vellevex.ERP.Model.DTO
{
    public class ContactToList : ObjectWithId
    {
        public int? CustomerId { get; set; }
        public bool IsActive { get; set; }
        public string? Name { get; set; }
        public string? Function { get; set; }
        public string? Phone { get; set; }
        public string? Mobile { get; set; }
        public string? Email { get; set; }

        public string ContactForDisplayInDatagrid
        {
            get
            {
                string result = string.Empty;

                if (!string.IsNullOrEmpty(Name))
                    result += Name;

                if (!string.IsNullOrEmpty(Function))
                    result += $" ({Function})";

                // Trim handles a missing Name, where the text would otherwise start with the space
                // before the parenthesis.
                return result.Trim();
            }
        }

        public string ContactForToolTip
        {
            get
            {
                string result = string.Empty;

                if (!string.IsNullOrEmpty(Name))
                    result += Name;

                if (!string.IsNullOrEmpty(Function))
                    result += $" ({Function})";

                // Each extra field opens with a newline, so the tooltip text puts one field per
                // line.
                if (!string.IsNullOrEmpty(Phone))
                    result += Environment.NewLine + "Tél: " + Phone;

                if (!string.IsNullOrEmpty(Mobile))
                    result += Environment.NewLine + "Mobile: " + Mobile;

                if (!string.IsNullOrEmpty(Email))
                    result += Environment.NewLine + "email: " + Email;

                // Without Name and Function the text would start with a line break; the trims
                // strip spaces and line breaks from both ends.
                return result.Trim().Trim(Environment.NewLine.ToCharArray()).Trim();
            }
        }
    }
}
