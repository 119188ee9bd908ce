/*
 * A dialog for picking one or several active vehicles, hiding the vehicles whose Ids the caller
 * marks as already chosen. SearchCoreAsync asks the service for active vehicles only. It then
 * drops the excluded Ids from the returned page before the base class shows it.
 */
using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class VehicleSelectViewModel : ListSelectDialogViewModelBase<VehicleToList>, HandyControl.Tools.Extension.IDialogResultable<object>
    {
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
        /// allowMultiSelect goes to the base class along with a second flag fixed to true; the Id
        /// list is kept as given, null included.
        /// </summary>
        public VehicleSelectViewModel(IEnumerable<int> disabledSelection, bool allowMultiSelect = true)
            : base(allowMultiSelect, true)
        {
            AlreadySelectedVehicles = disabledSelection;
        }
        protected override async Task OnLoadedAsync()
        {
            await RefreshCommand.ExecuteAsync(null);
        }
        protected override async Task<object> RefreshCoreAsync()
        {
            return await Task.FromResult<object>(null);
        }
        public IEnumerable<int> AlreadySelectedVehicles { get; set; }
        public override async Task<BaseSearchResponse<VehicleToList>> SearchCoreAsync()
        {
            // The true in second position is the same active filter that VehiclesViewModel fills
            // from FilterOnlyActives.
            var result = await _serviceManager.VehicleSearchAsync(Filter, true, null, GetPaginationRequest());
            // Skipped when there are no items or no excluded Ids. Example: excluded {3, 7} and
            // page Ids 1, 3, 5, 7 leave 1 and 5. The filter works on the page already fetched, so
            // a page can hold fewer rows than the page size.
            if (result?.Items is not null && AlreadySelectedVehicles is not null && AlreadySelectedVehicles.Any())
            {
                // Where is deferred, so the exclusion is checked again each time Items is
                // enumerated, against AlreadySelectedVehicles as it stands then.
                result.Items = result.Items.Where(o => !AlreadySelectedVehicles.Any(id => id == o.Id));
            }
            return result;
        }
    }
}
