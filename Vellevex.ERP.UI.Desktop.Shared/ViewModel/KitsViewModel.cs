/*
 * Lists kits filtered by text and active flag, sortable by name or state, and opens an edit window
 * to add, edit or duplicate one. Deletion is confirmed first and applies only to active kits.
 * Duplicating is enabled only when exactly one kit is selected, rechecked on each selection
 * change. Printing sends the ids of all selected kits and opens the returned bar code report as a
 * PDF.
 */
using Fenvanex.Framework.Net.Wpf.Input;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Tools;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Managers;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class KitsViewModel : ListViewModelBase<KitToList>
    {
        AsyncRelayCommand duplicateCommand;
        public override string ViewTitle => "Kits";
        public override Geometry ViewGeometry => FindGeometry("PackageVariantClosedCheck");
        public override IReadOnlyList<SortMemberValue> SortMembers => new SortMemberValue[] { new SortMemberValue("Name", "Nom"), new SortMemberValue("State", "Etat"), };
        protected override async Task OnLoadedAsync()
        {
            // Loading goes through RefreshCommand rather than SearchCommand; RefreshCoreAsync here
            // does no work and returns null.
            await RefreshCommand.ExecuteAsync(null);
        }
        protected override async Task AddAsync()
        {
            var viewModel = new ViewModel.KitEditViewModel();
            await ShowAsWindowAsync<KitEditView>(viewModel);
        }
        protected override async Task DeleteAsync(KitToList obj)
        {
            var itemToDelete = obj ?? SelectedItem;
            // Inactive kits are skipped without any message.
            if (itemToDelete != null && itemToDelete.IsActive)
            {
                await ConfirmDeletionAndActAsync($"le kit {itemToDelete.Name}", async () =>
                {
                    await _serviceManager.KitDeleteAsync(itemToDelete.Id);
                });
            }
        }
        protected override async Task EditAsync(KitToList obj)
        {
            obj ??= SelectedItem;
            if (obj != null)
            {
                var viewModel = new ViewModel.KitEditViewModel(obj.Id);
                await ShowAsWindowAsync<KitEditView>(viewModel);
                // The list is searched again once the edit window returns.
                await SearchCommand.ExecuteAsync(null);
            }
        }
        protected override async Task<object> RefreshCoreAsync()
        {
            return await Task.FromResult<object>(null);
        }

        public override async Task<BaseSearchResponse<KitToList>> SearchCoreAsync()
        {
            // Sends no nomenclature ids and false for the availability check, with null dates.
            return await _serviceManager.KitSearchAsync(Filter, FilterIsActive, null, null, false, null, null, GetPaginationRequest());
        }

        protected override void OnSelectionChanged()
        {
            DuplicateCommand.NotifyCanExecuteChanged();
        }
        
        /// <summary>
        /// Created on first use and then reused; CanDuplicate is re-evaluated when
        /// OnSelectionChanged raises NotifyCanExecuteChanged.
        /// </summary>
        public AsyncRelayCommand DuplicateCommand => duplicateCommand ?? (duplicateCommand = new AsyncRelayCommand(DuplicateAsync, CanDuplicate));

        private bool CanDuplicate()
        {
            return SelectedItems?.OfType<KitToList>()?.Count() == 1;
        }
        private async Task DuplicateAsync()
        {
            if (SelectedItem != null)
            {
                // Passes true with the id of SelectedItem rather than SelectedItems; no search
                // follows the window.
                var viewModel = new KitEditViewModel(SelectedItem.Id, true);
                await ShowAsWindowAsync<KitEditView>(viewModel);
            }
        }

        [RelayCommand]
        private async Task PrintBarCodeAsync()
        {
            // A non-null but empty selection gives an empty array, not null, so the print request
            // is still sent.
            int[] kitIds = SelectedItems?.OfType<KitToList>()?.Select(o => o.Id)?.ToArray();
            if (kitIds != null)
            {
                var response = await _serviceManager.BarCodePrintAsync(null, kitIds);
                if (response != null && response.ReportData != null)
                {
                    // The file name ends with the current two-digit year, month, day, hour and
                    // minute.
                    CommonFileTools.OpenByteArrayAsPdfFile($"Vellevex-QRCodes-{DateTime.Now:yy-MM-dd-HHmm}", response.ReportData);
                }
            }
        }
    }
}
