/*
 * Lists the cost records of a single staff profile within a start/end date window, and opens the
 * edit dialog to add or change one. The profile passed to the constructor sets the title and
 * supplies the profile Id sent with each search. The begin date defaults to 1 January three years
 * back. Loading runs SearchCommand, which reaches SearchCoreAsync. Add, edit and delete act on the
 * row passed in or on the current selection.
 */
using Microsoft.Office.Interop.Excel;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Managers;
using DataTable = System.Data.DataTable;
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using System.Threading.Tasks;
using System;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class StaffProfileCostsViewModel : ListViewModelBase<StaffProfileCostToList>
    {
        /// <summary>
        /// Backing fields of the date filters; a null bound is passed to the service unchanged.
        /// </summary>
        private DateTime? filterDateBegin;
        private DateTime? filterDateEnd;
        /// <summary>
        /// Empty title when no profile was given.
        /// </summary>
        public override string ViewTitle => SelectedStaffProfile?.Name ?? string.Empty;
        public override System.Windows.Media.Geometry ViewGeometry => ViewModelBase.FindGeometry("TargetAccount");
        public DateTime? FilterDateBegin
        {
            get => filterDateBegin;
            set => SetProperty(ref filterDateBegin, value);
        }
        public DateTime? FilterDateEnd
        {
            get => filterDateEnd;
            set => SetProperty(ref filterDateEnd, value);
        }
        public StaffProfileToList SelectedStaffProfile { get; private set; }
        public override IReadOnlyList<SortMemberValue> SortMembers => new[]
        {
            new SortMemberValue(nameof(StaffProfileCostToList.StaffProfileName),"Type"),
            new SortMemberValue(nameof(StaffProfileCostToList.StartDate),"Date"),
            new SortMemberValue(nameof(StaffProfileCostToList.HourCost),"Coût horaire"),
        };
        public StaffProfileCostsViewModel(StaffProfileToList staffProfile)
            : base(false)
        {
            SelectedStaffProfile = staffProfile;
            var now = DateTime.Today;
            // Writes the field rather than the property, so the setter is bypassed. If today falls
            // in year Y, the window begins on 1 January of Y−3, and the end stays null.
            filterDateBegin = new DateTime(now.AddYears(-3).Year, 1, 1);
        }
        protected override async Task OnLoadedAsync()
        {
            await SearchCommand.ExecuteAsync(null);
        }
        public override async Task<BaseSearchResponse<StaffProfileCostToList>> SearchCoreAsync()
        {
            // Only the two dates and the profile Id are sent: no text filter and no pagination
            // request.
            return await _serviceManager.StaffProfileCostSearchAsync(FilterDateBegin, FilterDateEnd, SelectedStaffProfile?.Id);
        }
        protected override async Task AddAsync()
        {
            // New costs are pre-bound to this profile and dated today; with no profile, the Id is
            // null and the name is empty.
            var viewModel = new StaffProfileCostEditViewModel(SelectedStaffProfile?.Id, SelectedStaffProfile?.Name ?? string.Empty, DateTime.Today);
            await this.ShowAsWindowAsync<StaffProfileCostEditView>(viewModel);
        }
        protected override async Task DeleteAsync(StaffProfileCostToList obj)
        {
            // A null argument falls back to the selected row; rows with an Id of zero or less are
            // skipped without prompting.
            var item = obj ?? SelectedItem;
            if (item is not null && item.Id > 0)
            {
                // The service call runs only inside the callback handed to the confirmation
                // helper.
                await ConfirmDeletionAndActAsync($"le coût du profil {item.StaffProfileName} depuis le {item.StartDate:d}", async () =>
                {
                    await _serviceManager.StaffProfileCostDeleteAsync(item.Id);
                });
            }
        }
        protected override async Task EditAsync(StaffProfileCostToList obj)
        {
            var item = obj ?? SelectedItem;
            if (item is not null)
            {
                // Only the Id is passed; the edit view model reloads the full record when it
                // loads.
                var viewModel = new StaffProfileCostEditViewModel(item.Id);
                await this.ShowAsWindowAsync<StaffProfileCostEditView>(viewModel);
            }
        }
        protected async override Task<object> RefreshCoreAsync()
        {
            // Nothing to reload here; the list itself comes from SearchCoreAsync.
            return await Task.FromResult<object>(null);
        }
        protected override void OnSelectionChanged()
        {
        }
    }
}
