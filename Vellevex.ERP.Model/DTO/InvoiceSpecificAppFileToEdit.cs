/*
 * File metadata attached to one invoice, with an Order, the IsSelected, IsMerged and
 * IsIncludedInComposition flags, and an InvoiceState value.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceSpecificAppFileToEdit : AppFileToEdit
    {
        public int? InvoiceId { get; set; }
        public int? Order { get; set; }
        public bool IsSelected { get; set; }
        public bool IsMerged { get; set; }
        public bool IsIncludedInComposition { get; set; }
        public InvoiceState InvoiceState { get; set; }
    }
}
