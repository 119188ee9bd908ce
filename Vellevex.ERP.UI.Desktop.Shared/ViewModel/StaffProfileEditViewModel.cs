/*
 * Edits a staff profile in a dialog. The constructor stores an optional Id, and loading fetches
 * the server copy when that Id is set. SaveCoreAsync sends ItemToEdit to the service and returns
 * its response. With no Id, the blank item is edited as a new profile.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Nito.AsyncEx;
using System.Net.Http;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal class StaffProfileEditViewModel : FormViewModelBase<BStaffProfileToEdit>, HandyControl.Tools.Extension.IDialogResultable<object>
    {
        public override System.Windows.Media.Geometry ViewGeometry => ViewModelBase.FindGeometry("TargetAccount");
        public override string ViewTitle => (ItemToEdit?.Id == null) ? "Nouveau profil" : "Modification d'un profil";
        /// <summary>
        /// Name may be null on a loaded profile, hence the empty-string fallback.
        /// </summary>
        public override string ViewSubtitle => ItemToEdit?.Id == null ? "Création" : (ItemToEdit.Name ?? "");
        public StaffProfileEditViewModel(int? staffProfileId = null)
        {
            ItemToEdit = new() { Id = staffProfileId };
        }
        protected async override Task<object> RefreshCoreAsync()
        {
            if (ItemToEdit is not null)
            {
                if (ItemToEdit.Id is not null)
                {
                    // A null reply keeps the placeholder that holds only the Id.
                    var existing = await _serviceManager.StaffProfileGetForEditAsync(ItemToEdit.Id);
                    if (existing is not null)
                        ItemToEdit = existing;
                }
            }
            return null;
        }
        protected override async Task OnLoadedAsync()
        {
            // Loading goes through the same code as a refresh.
            await RefreshCoreAsync();
        }
        protected async override Task<Model.Service.Base.BaseSaveResponse> SaveCoreAsync()
        {
            if (ItemToEdit is not null)
            {
                return await _serviceManager.StaffProfileSaveAsync(ItemToEdit);
            }
            // Null means no save was attempted because there was no item.
            return null;
        }
    }
}
