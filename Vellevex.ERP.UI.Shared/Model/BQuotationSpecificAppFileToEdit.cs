/*
 * Edit model for a file attached to a quotation. It adds the quotation link, ordering, selection,
 * merge, composition and extranet flags and the quotation state to the base file model, each as a
 * change-notifying generated property.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BQuotationSpecificAppFileToEdit : BAppFileToEdit
    {
        [ObservableProperty]
        private int? _quotationId;
        [ObservableProperty]
        private int? _order;
        [ObservableProperty]
        private bool _isSelected;
        [ObservableProperty]
        private bool _isMerged;
        [ObservableProperty]
        private bool _isIncludedInComposition;
        [ObservableProperty]
        private bool _isAllowedInExtranet;
        [ObservableProperty]
        private QuotationState _quotationState;
    }
}
