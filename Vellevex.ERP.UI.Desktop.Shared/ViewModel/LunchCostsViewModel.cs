/*
 * Lists lunch cost rates filtered by an optional begin and end date, sorted by start date, and
 * opens the edit window to add or change one. Searches run on load and after each add or edit
 * window closes. Deletion is confirmed first and needs a positive id.
 */
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Managers;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class LunchCostsViewModel : ListViewModelBase<LunchCostToList>
    {
        DateTime? filterDateBegin;
        DateTime? filterDateEnd;

        public override string ViewTitle => "Coûts du panier repas";
        public override Geometry ViewGeometry => FindGeometry("Food");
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
        public override IReadOnlyList<SortMemberValue> SortMembers => new SortMemberValue[] { new SortMemberValue("StartDate", "Date"), };
        public LunchCostsViewModel() : base()
        {
            // Writes the field directly, so no change notification is raised; the field is already
            // null by default.
            filterDateBegin = null;
        }
        protected override async Task OnLoadedAsync()
        {
            await SearchCommand.ExecuteAsync(null);
        }

        public override async Task<BaseSearchResponse<LunchCostToList>> SearchCoreAsync()
        {
            // Only the two dates are sent; the text filter and the pagination request are not
            // passed.
            return await _serviceManager.LunchCostSearchAsync(FilterDateBegin, FilterDateEnd);
        }

        protected override async Task AddAsync()
        {
            // New entries are created with today as start date.
            var viewModel = new LunchCostEditViewModel(DateTime.Today);
            await ShowAsWindowAsync<LunchCostEditView>(viewModel);
            await SearchCommand.ExecuteAsync(null);
        }

        protected override async Task DeleteAsync(LunchCostToList obj)
        {
            var itemToDelete = obj ?? SelectedItem;
            // Rows with an id of zero or less are ignored.
            if (itemToDelete != null && itemToDelete.Id > 0)
            {
                await ConfirmDeletionAndActAsync($"le tarif du panier repas depuis le {itemToDelete.StartDate:d}", async () =>
                {
                    await _serviceManager.LunchCostDeleteAsync(itemToDelete.Id);
                });
            }
        }

        protected override async Task EditAsync(LunchCostToList obj)
        {
            obj ??= SelectedItem;
            if (obj != null)
            {
                // Opens the edit window with the row id, which LunchCostEditViewModel then loads
                // by id.
                var viewModel = new LunchCostEditViewModel(obj.Id);
                await ShowAsWindowAsync<LunchCostEditView>(viewModel);
                await SearchCommand.ExecuteAsync(null);
            }
        }
        /// <summary>
        /// Returns null without work; loading relies on SearchCommand in OnLoadedAsync instead.
        /// </summary>
        protected override async Task<object> RefreshCoreAsync()
        {
            return await Task.FromResult<object>(null);
        }

        /// <summary>
        /// Nothing in this view reacts to selection changes.
        /// </summary>
        protected override void OnSelectionChanged()
        {
        }
    }
}
