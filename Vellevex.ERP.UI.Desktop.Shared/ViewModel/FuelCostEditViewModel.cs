/*
 * Edits a single fuel tariff. One constructor takes an id, to load an existing tariff. The other
 * builds a new tariff for a given fuel type and start date. RefreshCoreAsync replaces the
 * placeholder with the stored tariff only when an Id is present. OnLoadedAsync calls that refresh
 * directly. SaveCoreAsync passes ItemToEdit to FuelCostSaveAsync.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Media;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    class FuelCostEditViewModel : FormViewModelBase<BFuelCostToEdit>
    {
        public override Geometry ViewGeometry => FindGeometry("GeometryForFuelCost");
        public override string ViewTitle => $"Tarif du carburant {ItemToEdit?.FuelType.GetDesignation()}";
        /// <summary>
        /// The start date uses the short date format "d". A new tariff (null Id) shows "Nouveau
        /// tarif" instead.
        /// </summary>
        public override string ViewSubtitle => ItemToEdit?.Id == null ? "Nouveau tarif" : $"Modification du tarif depuis le {ItemToEdit.StartDate:d}";

        public FuelCostEditViewModel(int? fuelCostId = null) : base()
        {
            ItemToEdit = new BFuelCostToEdit() { Id = fuelCostId };
        }
        /// <summary>
        /// Chaining to this() first creates a placeholder with a null id, which is then replaced by
        /// the prefilled new tariff.
        /// </summary>
        public FuelCostEditViewModel(FuelType fuelType, DateTime defaultStartDate) : this()
        {
            ItemToEdit = new BFuelCostToEdit() { FuelType = fuelType, StartDate = defaultStartDate };
        }

        protected override async Task<object> RefreshCoreAsync()
        {
            if (ItemToEdit != null && ItemToEdit.Id.HasValue)
            {
                var itemToEdit = await _serviceManager.FuelCostGetForEditAsync(ItemToEdit.Id);
                // If the service returns null, the placeholder that holds only the id is kept.
                if (itemToEdit != null)
                    ItemToEdit = itemToEdit;
            }
            return null;
        }

        protected override async Task OnLoadedAsync()
        {
            await RefreshCoreAsync();
        }
        protected override async Task<BaseSaveResponse> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                return await _serviceManager.FuelCostSaveAsync(ItemToEdit);
            }
            // With no item, no save call is made and null is returned.
            return null;
        }
    }
}
