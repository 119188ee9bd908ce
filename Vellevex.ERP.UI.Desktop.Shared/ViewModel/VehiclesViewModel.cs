/*
 * Lists vehicles with text search, sorting, paging and an active-only switch. Add and edit open
 * the vehicle dialog, delete deactivates a vehicle instead of removing it, and a reactivate
 * command switches an inactive vehicle back on. Delete and reactivate act on the row passed in or
 * on the selection. Their can-execute checks read IsActive, so at most one of them applies to a
 * given vehicle. Changing the selection re-evaluates the reactivate command, and toggling the
 * switch or reactivating starts a new search.
 */
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Managers;
using DataTable = System.Data.DataTable;
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using System.Threading.Tasks;
using Microsoft.Office.Interop.Excel;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class VehiclesViewModel : ListViewModelBase<VehicleToList>
    {
        public override string ViewTitle => "Liste des véhicules";
        public override System.Windows.Media.Geometry ViewGeometry => ViewModelBase.FindGeometry("TruckFastOutline");
        public override IReadOnlyList<SortMemberValue> SortMembers => new[]
        {
            new SortMemberValue(nameof(VehicleToList.Designation),"Désignation"),
            new SortMemberValue(nameof(VehicleToList.Identification),"Identification"),
            new SortMemberValue(nameof(VehicleToList.FuelType),"Type de carburant"),
            new SortMemberValue(nameof(VehicleToList.Consumption100km),"Consommation / 100 kms"),
            new SortMemberValue(nameof(VehicleToList.DepreciationKm),"Amortissement / km"),
            new SortMemberValue(nameof(VehicleToList.MaintenanceCostKm),"Entretien / km"),
        };
        /// <summary>
        /// The setter starts a search on every assignment, even when the value is unchanged,
        /// because the result of SetProperty is not checked. Execute does not wait for the search
        /// to finish.
        /// </summary>
        public bool FilterOnlyActives
        {
            get => filterOnlyActives;
            set
            {
                SetProperty(ref filterOnlyActives, value);
                SearchCommand.Execute(null);
            }
        }
        /// <summary>
        /// Starts true, so the first load shows only active vehicles.
        /// </summary>
        private bool filterOnlyActives = true;
        public VehiclesViewModel()
        {
        }
        protected override async Task OnLoadedAsync()
        {
            await SearchCommand.ExecuteAsync(null);
        }
        public override async Task<BaseSearchResponse<VehicleToList>> SearchCoreAsync()
        {
            // On sends true; off sends null rather than false, so the service is not asked for
            // inactive vehicles only.
            return await _serviceManager.VehicleSearchAsync(Filter, FilterOnlyActives ? true : null, null, GetPaginationRequest());
        }
        protected override async Task AddAsync()
        {
            var viewModel = new VehicleEditViewModel();
            await this.ShowAsWindowAsync<VehicleEditView>(viewModel);
        }
        /// <summary>
        /// Allowed only for a vehicle with an Id above zero that is still active; inactive ones are
        /// handled by ReactivateCommand.
        /// </summary>
        protected override bool CanDelete(VehicleToList obj)
        {
            if (obj is null)
                obj = SelectedItem;
            if (obj is not null && obj.Id > 0 && obj.IsActive)
                return true;
            return false;
        }
        protected override async Task DeleteAsync(VehicleToList obj)
        {
            if (obj is null)
                obj = SelectedItem;
            // Checks only the Id, not IsActive; the active check lives in CanDelete.
            if (obj is not null && obj.Id > 0)
            {
                // Confirmed as a deactivation, then the active state is set to false; no delete
                // call is made to the service.
                await ConfirmDeactivationAndActAsync($"le véhicule {obj.Designation} [{obj.Identification}]", async () =>
                {
                    await _serviceManager.VehicleSetActiveStateAsync(obj.Id, false);
                });
            }
        }
        protected override async Task EditAsync(VehicleToList obj)
        {
            obj ??= SelectedItem;
            if (obj is not null)
            {
                var viewModel = new VehicleEditViewModel(obj.Id);
                await this.ShowAsWindowAsync<VehicleEditView>(viewModel);
            }
        }

        private CommunityToolkit.Mvvm.Input.AsyncRelayCommand<VehicleToList> _reactivateCommand;
        /// <summary>
        /// Created on first access and reused, so NotifyCanExecuteChanged reaches the same instance
        /// the view binds to.
        /// </summary>
        public CommunityToolkit.Mvvm.Input.AsyncRelayCommand<VehicleToList> ReactivateCommand => _reactivateCommand ??= new CommunityToolkit.Mvvm.Input.AsyncRelayCommand<VehicleToList>(ReactivateAsync, CanReactivate);
        private bool CanReactivate(VehicleToList obj)
        {
            if (obj is null)
                obj = SelectedItem;
            // With no parameter this depends on SelectedItem, which is why OnSelectionChanged
            // re-raises CanExecuteChanged.
            return obj is not null && !obj.IsActive;
        }
        private async Task ReactivateAsync(VehicleToList obj)
        {
            if (obj is null)
                obj = SelectedItem;
            if (obj is not null && !obj.IsActive)
            {
                await _serviceManager.VehicleSetActiveStateAsync(obj.Id, true);
                // Refreshes the list so the row shows its new state. Execute is not awaited, so
                // ReactivateAsync returns before the search ends.
                SearchCommand.Execute(null);
            }
        }
        protected async override Task<object> RefreshCoreAsync()
        {
            return await Task.FromResult<object>(null);
        }
        protected override void OnSelectionChanged()
        {
            // Without this, the reactivate command keeps the can-execute state computed for the
            // previous selection.
            ReactivateCommand.NotifyCanExecuteChanged();
        }
    }
}
