/*
 * Edits a vehicle in a dialog. The constructor keeps an optional Id, and loading replaces
 * ItemToEdit with the service copy when that Id is set. SaveCoreAsync sends ItemToEdit and returns
 * the save response. A null Id means a new vehicle.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Nito.AsyncEx;
using System.Net.Http;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal class VehicleEditViewModel : FormViewModelBase<BVehicleToEdit>, HandyControl.Tools.Extension.IDialogResultable<object>
    {
        public override System.Windows.Media.Geometry ViewGeometry => ViewModelBase.FindGeometry("TruckFastOutline");
        public override string ViewTitle => (ItemToEdit?.Id == null) ? "Nouveau véhicule" : "Modification d'un véhicule";
        /// <summary>
        /// For an existing vehicle the subtitle is Designation followed by Identification in
        /// brackets, e.g. "Van (AB-123)". A null Designation becomes empty, giving " (AB-123)" with
        /// a leading space.
        /// </summary>
        public override string ViewSubtitle => ItemToEdit?.Id == null ? "Création" : (ItemToEdit.Designation ?? "") + " (" + ItemToEdit.Identification + ")";
        public VehicleEditViewModel(int? vehicleId = null)
        {
            ItemToEdit = new() { Id = vehicleId };
        }
        protected async override Task<object> RefreshCoreAsync()
        {
            if (ItemToEdit is not null)
            {
                if (ItemToEdit.Id is not null)
                {
                    var existing = await _serviceManager.VehicleGetForEditAsync(ItemToEdit.Id);
                    // Stays the Id-only placeholder if the service returns null.
                    if (existing is not null)
                        ItemToEdit = existing;
                }
            }
            return null;
        }
        protected override async Task OnLoadedAsync()
        {
            await RefreshCoreAsync();
        }
        protected async override Task<Model.Service.Base.BaseSaveResponse> SaveCoreAsync()
        {
            if (ItemToEdit is not null)
            {
                // Returns whatever response the service gives; null only when there is no item.
                return await _serviceManager.VehicleSaveAsync(ItemToEdit);
            }
            return null;
        }
    }
}
