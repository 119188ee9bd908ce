/*
 * Holds the editable fields of one payment for a form. The toolkit generates notifying properties
 * from the five marked fields.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BRegulationToEdit : BObjectWithId
    {
        [ObservableProperty]
        DateTime dateRef;

        [ObservableProperty]
        bool isAutomatic;

        [ObservableProperty]
        decimal amount;

        [ObservableProperty]
        string reference;

        [ObservableProperty]
        string comment;

        /// <summary>
        /// These four ids are plain auto-properties, so setting them raises no change notification.
        /// </summary>
        public int? InvoiceId { get; set; }
        public int? InvoiceIdForRegulation { get; set; }
        public int? QuotationId { get; set; }
        public int? RibId { get; set; }

        public bool IsNotEditable => false;
    }
}
