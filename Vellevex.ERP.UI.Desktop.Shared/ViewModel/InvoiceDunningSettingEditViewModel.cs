/*
 * Edits one dunning level of the invoice dunning settings, with a flag that says whether the form
 * is currently being edited. The enter-edit command is enabled only while the flag is false, and
 * both closing the form and refreshing it set the flag back to false. A refresh reloads the whole
 * dunning list and keeps the entry whose Id matches. A save sends the item to the service.
 */
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class InvoiceDunningSettingEditViewModel : FormViewModelBase<BInvoiceDunningSettingsToEdit>
    {
        #region Properties

        private bool isInEditMode = false;
        /// <summary>
        /// The setter also re-queries EnterEditModeCommand, because that command's CanExecute reads
        /// this flag; without the call, bound buttons would keep a stale enabled state.
        /// </summary>
        public bool IsInEditMode
        {
            get => isInEditMode;
            set
            {
                SetProperty(ref isInEditMode, value);
                EnterEditModeCommand.NotifyCanExecuteChanged();
            }
        }
        #endregion Properties

        public InvoiceDunningSettingEditViewModel() : base()
        {
            // Closing the form always leaves edit mode.
            this.CloseAction = () => IsInEditMode = false;
        }
        #region Commands

        /// <summary>
        /// The generated EnterEditModeCommand stays disabled while the form is already in edit
        /// mode.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanEnterEditMode))]
        private void EnterEditMode(BInvoiceDunningSettingsToEdit settings)
        {
            IsInEditMode = true;
        }
        private bool CanEnterEditMode(BInvoiceDunningSettingsToEdit settings) => !IsInEditMode;
        #endregion

        #region Action method(s)

        protected override async Task<object?> RefreshCoreAsync()
        {
            object? result = null;
            // Every refresh leaves edit mode first, even when nothing is reloaded.
            IsInEditMode = false;

            if (ItemToEdit != null)
            {
                // Only an item that already has an Id is reloaded; a new item without an Id is
                // left as it is.
                if (ItemToEdit.Id.HasValue)
                {
                    var invoiceDunningSettings = await _serviceManager.InvoiceDunningSettingsSearchAsync();
                    // If the search returns null or has no entry with this Id, ItemToEdit becomes
                    // null.
                    ItemToEdit = invoiceDunningSettings?.FirstOrDefault(o => o.Id == ItemToEdit.Id);
                }
            }
            return await Task.FromResult(result);
        }

        protected override async Task<BaseSaveResponse> SaveCoreAsync()
        {
            if (ItemToEdit is not null)
            {
                return await _serviceManager.InvoiceDunningSettingsSaveAsync(ItemToEdit);
            }
            // With no item to save, an empty response with a null id is returned instead of
            // calling the service.
            return new EmptyBaseSaveResponse((int?)null);
        }
        #endregion Action method(s)
    }
}
