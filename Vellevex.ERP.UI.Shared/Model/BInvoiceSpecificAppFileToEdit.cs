/*
 * Adds invoice-related editing state to an app file; the toolkit's [ObservableProperty] generator
 * turns each private field into a public property that raises change notifications when set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BInvoiceSpecificAppFileToEdit: BAppFileToEdit
    {
        [ObservableProperty]
        private int? _invoiceId;

        [ObservableProperty]
        private int? _order;

        [ObservableProperty]
        private bool _isSelected;

        [ObservableProperty]
        private bool _isMerged;

        [ObservableProperty]
        private bool _isIncludedInComposition;

        /// <summary>
        /// The generated property is named InvoiceState, the same as its enum type.
        /// </summary>
        [ObservableProperty]
        private InvoiceState _invoiceState;
    }
}
