/*
 * Edits one hourly cost record of a staff profile in a dialog. A constructor seeds ItemToEdit in
 * one of two ways: with only an Id, so the record is reloaded, or with a profile and a start date
 * for a new record. When the view loads, RefreshCoreAsync first fills StaffProfiles with every
 * profile, using no text filter and no active filter. It then replaces ItemToEdit with the server
 * copy when an Id is set, or puts today's date on a new record. SaveCoreAsync sends ItemToEdit to
 * the service and returns its response, or null when there is no item.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Nito.AsyncEx;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class StaffProfileCostEditViewModel : FormViewModelBase<BStaffProfileCostToEdit>, HandyControl.Tools.Extension.IDialogResultable<object>
    {
        public override System.Windows.Media.Geometry ViewGeometry => ViewModelBase.FindGeometry("AccountCashOutline");
        /// <summary>
        /// Title and subtitle switch on whether Id is null, so they change once the loaded record
        /// replaces ItemToEdit.
        /// </summary>
        public override string ViewTitle => (ItemToEdit?.Id == null) ? "Nouveau tarif profil" : "Modification tarif profil";
        public override string ViewSubtitle
        {
            get
            {
                if (ItemToEdit?.Id == null)
                    return $"Création de tarif pour le type '{ItemToEdit?.StaffProfileName}'";

                // Format "d" gives the short date pattern of the current culture.
                return $"{ItemToEdit.StaffProfileName} du {ItemToEdit.StartDate:d}";
            }
        }
        [ObservableProperty] private ObservableCollection<StaffProfileToList> staffProfiles = new();

        public StaffProfileCostEditViewModel(int? staffProfileCostId = null)
        {
            ItemToEdit = new() { Id = staffProfileCostId };
        }

        /// <summary>
        /// Chains to the Id overload, whose placeholder item is immediately replaced, so the new
        /// record carries the profile and start date but no Id.
        /// </summary>
        public StaffProfileCostEditViewModel(int? staffProfileId, string staffProfileName, DateTime defaultStartDate)
            : this()
        {
            ItemToEdit = new()
            {
                StaffProfileId = staffProfileId,
                StaffProfileName = staffProfileName,
                StartDate = defaultStartDate,
            };
        }
        protected async override Task<object> RefreshCoreAsync()
        {
            await RefreshProfilesAsync();
            if (ItemToEdit is not null)
            {
                if (ItemToEdit.Id is not null)
                {
                    // If the service returns null, the placeholder holding only the Id stays in
                    // place.
                    var existing = await _serviceManager.StaffProfileCostGetForEditAsync(ItemToEdit.Id);
                    if (existing is not null)
                        ItemToEdit = existing;
                }
                else
                {
                    // Runs for every record without an Id, so the start date becomes today
                    // whatever date the constructor was given.
                    ItemToEdit.StartDate = DateTime.Today;
                }

            }
            return null;
        }
        private async Task RefreshProfilesAsync()
        {
            var profiles = await _serviceManager.StaffProfileSearchAsync(textFilter: null, isActive: null);
            // A null response or null Items gives an empty collection rather than null.
            StaffProfiles = new ObservableCollection<StaffProfileToList>(profiles?.Items ?? []);
        }
        protected override async Task OnLoadedAsync()
        {
            await RefreshCoreAsync();
        }
        protected async override Task<Model.Service.Base.BaseSaveResponse> SaveCoreAsync()
        {
            if (ItemToEdit is not null)
            {
                return await _serviceManager.StaffProfileCostSaveAsync(ItemToEdit);
            }
            return null;
        }
    }
}
