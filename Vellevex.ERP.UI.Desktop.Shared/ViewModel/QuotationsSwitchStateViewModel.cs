/*
 * Lets the user pick a new quotation state and state date for each row of a batch, then saves the
 * rows one at a time. Any edit to the item re-checks whether saving is allowed. A copy command
 * pushes one row's choices down to the rows below it. Saving sends each row that has a non-Neutre
 * state, an Id and a date to the service manager.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class QuotationsSwitchStateViewModel : FormViewModelBase<BQuotationSwitchStateToEdit>
{
    public override string ViewTitle => "Changer l'état des devis";

    public override Geometry ViewGeometry => FindGeometry("ShuffleVariant");

    public QuotationsSwitchStateViewModel(BQuotationSwitchStateToEdit item)
    {
        ItemToEdit = item;
    }

    protected override async Task<object?> RefreshCoreAsync()
    {
        // Nothing is loaded here; the yield only keeps the method asynchronous.
        await Task.Yield();
        return null;
    }

    public override void OnItemToEditPropertyChanged(PropertyChangedEventArgs e)
    {
        // An edit can change AllItemsValid, so the save command's enabled state must be queried
        // again.
        SaveCommand.NotifyCanExecuteChanged();
    }

    [RelayCommand(CanExecute = nameof(CanCopyNewState))]
    private void CopyNewState(BQuotationSwitchState quotationSwitchState)
    {
        if (ItemToEdit?.Items != null)
        {
            // If the row is not found, IndexOf gives -1 and the loop starts at 0, covering every
            // row. For example, a click on index 1 of 4 updates rows 2 and 3.
            var currentSelectedItemIndex = ItemToEdit.Items.IndexOf(quotationSwitchState);
            for (int i = currentSelectedItemIndex + 1; i < ItemToEdit.Items.Count; i++)
            {
                BQuotationSwitchState? item = ItemToEdit.Items.ElementAtOrDefault(i);
                if (item != null)
                {
                    // A state is only copied into a row that has none, and only if the row lists
                    // that state among its AvailableStates keys. The date is copied into every
                    // later row.
                    if (!item.NewState.HasValue)
                    {
                        if ((quotationSwitchState.NewState.HasValue) && (item.AvailableStates?.Select(m => m.Key).ToList().Contains(quotationSwitchState.NewState!.Value) ?? false))
                        {
                            item.NewState = quotationSwitchState.NewState;
                        }
                    }

                    item.NewStateDate = quotationSwitchState.NewStateDate;
                }
            }
        }
    }

    private bool CanCopyNewState(BQuotationSwitchState quotationSwitchState)
    {
        if (ItemToEdit?.Items != null)
        {
            var index = ItemToEdit.Items.IndexOf(quotationSwitchState);
            // The last row has no rows below it to copy into.
            if (index == ItemToEdit.Items.Count - 1)
                return false;
            // Enabled only if some later row still has no state or is Neutre.
            return ItemToEdit.Items.Where((o) => (ItemToEdit.Items.IndexOf(o) > index)).Any((p) => ((!p.NewState.HasValue) || (p.NewState == Model.Enum.QuotationState.Neutre)));
        }
        return false;
    }

    protected override bool CanSave()
    {
        return ItemToEdit?.AllItemsValid ?? false;
    }

    protected override async Task<BaseSaveResponse> SaveCoreAsync()
    {
        if (ItemToEdit?.Items != null)
        {
            // Rows left unset or set to Neutre are not sent.
            foreach (var item in ItemToEdit.Items.Where((o) => ((o.NewState.HasValue) && (o.NewState.Value != Model.Enum.QuotationState.Neutre))))
            {
                if (item.Id.HasValue)
                {
                    if ((item.NewState.HasValue) && (item.NewStateDate.HasValue))
                    {
                        await _serviceManager.QuotationSetStateAsync(item.Id!.Value, item.NewState!.Value, item.NewStateDate!.Value);
                        // Called after each successful update rather than once at the end.
                        ItemToEdit.ResetChanges();
                    }
                }
            }
        }
        return new Vellevex.ERP.Model.Service.Base.EmptyBaseSaveResponse(0);
    }
}
