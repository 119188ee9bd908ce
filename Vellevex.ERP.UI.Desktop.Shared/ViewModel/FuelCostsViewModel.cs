/*
 * Lists the tariffs of one fuel type, fixed at construction. Loading runs a search that sends the
 * two date filters and the fuel type. Add opens the editor prefilled with this fuel type and
 * today's date. Edit opens it on the chosen tariff's id. Delete asks for confirmation before
 * calling the service. RefreshCoreAsync loads nothing, so the data comes only from searches.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class FuelCostsViewModel : ListViewModelBase<FuelCostToList>
    {
        DateTime? filterDateBegin;
        DateTime? filterDateEnd;
        /// <summary>
        /// Sent with every search and used in the titles and the confirmation text. It cannot
        /// change after construction.
        /// </summary>
        readonly FuelType fuelType;

        public override string ViewTitle => $"Tarifs du carburant {fuelType.GetDesignation()}";
        public override Geometry ViewGeometry => FindGeometry("GeometryForFuelCost");
        public DateTime? FilterDateBegin
        {
            get => filterDateBegin;
            // SetProperty raises the change notification only when the value differs.
            set => SetProperty(ref filterDateBegin, value);
        }
        public DateTime? FilterDateEnd
        {
            get => filterDateEnd;
            set => SetProperty(ref filterDateEnd, value);
        }
        /// <summary>
        /// The start date is the only sort option offered.
        /// </summary>
        public override IReadOnlyList<SortMemberValue> SortMembers => new SortMemberValue[] { new SortMemberValue("StartDate", "Date"), };
        public FuelCostsViewModel(FuelType fuelType) : base()
        {
            this.fuelType = fuelType;
        }
        protected override async Task OnLoadedAsync()
        {
            // The search command is executed, not the refresh, because RefreshCoreAsync here
            // returns null without loading anything.
            await SearchCommand.ExecuteAsync(null);
        }

        public override async Task<BaseSearchResponse<FuelCostToList>> SearchCoreAsync()
        {
            return await _serviceManager.FuelCostSearchAsync(FilterDateBegin, FilterDateEnd, fuelType);
        }

        protected override async Task AddAsync()
        {
            // A new tariff starts on today's date, with the fuel type of this list.
            var viewModel = new FuelCostEditViewModel(fuelType, DateTime.Today);
            await ShowAsWindowAsync<FuelCostEditView>(viewModel);
        }

        protected override async Task DeleteAsync(FuelCostToList obj)
        {
            // A null argument falls back to SelectedItem. Only ids greater than zero reach the
            // confirmation, so 0 or a negative id does nothing.
            var itemToDelete = obj ?? SelectedItem;
            if (itemToDelete != null && itemToDelete.Id > 0)
            {
                await ConfirmDeletionAndActAsync($"le tarif {fuelType.GetDesignation()} depuis le {itemToDelete.StartDate:d}", async () =>
                {
                    await _serviceManager.FuelCostDeleteAsync(itemToDelete.Id);
                });
            }
        }

        protected override async Task EditAsync(FuelCostToList obj)
        {
            // Like deletion, a null argument falls back to the current selection. With neither,
            // nothing opens.
            obj ??= SelectedItem;
            if (obj != null)
            {
                var viewModel = new FuelCostEditViewModel(obj.Id);
                await ShowAsWindowAsync<FuelCostEditView>(viewModel);
            }
        }
        protected override async Task<object> RefreshCoreAsync()
        {
            return await Task.FromResult<object>(null);
        }

        /// <summary>
        /// Selection changes update nothing in this list.
        /// </summary>
        protected override void OnSelectionChanged()
        {
        }
    }
}
