/*
 * Lists staff members with a text filter, an active-only flag and paging, and opens the staff edit
 * dialog to add or change a person. Loading triggers SearchCommand, which calls SearchCoreAsync.
 * Edit and delete act on the row passed in or, if none, on the current selection. Deletion asks
 * for confirmation first and calls the service only from the confirmation callback.
 */
using Microsoft.Office.Interop.Excel;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Managers;
using DataTable = System.Data.DataTable;
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using System.Threading.Tasks;
using Vellevex.ERP.Model.Service.Staff;
using System;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class StaffsViewModel : ListViewModelBase<StaffToList>
    {
        public override string ViewTitle => "Liste du personnel";
        public override System.Windows.Media.Geometry ViewGeometry => ViewModelBase.FindGeometry("AccountHardHatOutline");
        /// <summary>
        /// Each entry pairs a StaffToList property name with the label shown in the sort choice.
        /// </summary>
        public override IReadOnlyList<SortMemberValue> SortMembers => new[]
        {
            new SortMemberValue(nameof(StaffToList.FirstName),"Prénom"),
            new SortMemberValue(nameof(StaffToList.LastName),"Nom de famille"),
            new SortMemberValue(nameof(StaffToList.StaffProfileName),"Profil"),
        };
        public StaffsViewModel()
        {
        }
        protected override async Task OnLoadedAsync()
        {
            await SearchCommand.ExecuteAsync(null);
        }
        public override async Task<BaseSearchResponse<StaffToList>> SearchCoreAsync()
        {
            // FilterShowOnlyActives is inherited and passed as is; the third criterion is left
            // null.
            return await _serviceManager.StaffSearchAsync(Filter, FilterShowOnlyActives, null, GetPaginationRequest());
        }
        protected override async Task AddAsync()
        {
            var viewModel = new StaffEditViewModel();
            await this.ShowAsWindowAsync<StaffEditView>(viewModel);
        }
        protected override async Task EditAsync(StaffToList obj)
        {
            // Falls back to the selection when the command has no parameter; nothing opens if both
            // are null.
            var item = obj ?? SelectedItem;
            if (item is not null)
            {
                var viewModel = new StaffEditViewModel(item.Id);
                await this.ShowAsWindowAsync<StaffEditView>(viewModel);
            }
        }
        protected override async Task DeleteAsync(StaffToList obj)
        {
            var item = obj ?? SelectedItem;
            // Rows with an Id of zero or less are skipped without prompting.
            if (item is not null && item.Id > 0)
            {
                // FullName identifies the person in the confirmation text.
                await ConfirmDeletionAndActAsync($"le personnel {item.FullName}", async () =>
                {
                    await _serviceManager.StaffDeleteAsync(item.Id);
                });
            }
        }
        protected async override Task<object> RefreshCoreAsync()
        {
            // No extra data to reload; the list comes from SearchCoreAsync.
            return await Task.FromResult<object>(null);
        }
        protected override void OnSelectionChanged()
        {
        }
    }
}
