/*
 * General attachment on an invoice that turns merging on when it is selected and marked
 * merge-by-default.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceGeneralAppFileToList : InvoiceAppFileToList
    {
        /// <summary>
        /// This hides the base property, so the default-merge step only runs when the object is
        /// used through this type. It does nothing when the value is unchanged, which avoids repeat
        /// notifications.
        /// </summary>
        public new bool IsSelected
        {
            get => base.IsSelected;
            set
            {
                if (value != base.IsSelected)
                {
                    base.IsSelected = value;
                    if (value && IsMergedDefault)
                        IsMerged = true;
                }
            }
        }
        public bool IsQuotationDefault { get; set; }
        public bool IsInvoiceDefault { get; set; }
        public bool IsMergedDefault { get; set; }
        public int? Order { get; set; }
    }
}
