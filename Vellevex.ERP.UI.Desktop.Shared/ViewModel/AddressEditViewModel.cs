/*
 * Edits one address in a dialog. The constructor seeds ItemToEdit with only an optional address id
 * and customer id. Loading replaces that item with the stored record when an id is present, and
 * saving sends the item to the address service. A null Id means the address is new, and both the
 * title and subtitle texts depend on it. After a save that returns a response, the id is written
 * back and the item becomes the dialog Result, so the caller can read the saved address.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using HandyControl.Tools.Extension;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Customer;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal class AddressEditViewModel : FormViewModelBase<BAddressToEdit>, IDialogResultable<Object>
    {
        /// <summary>
        /// Gets the title of the view.
        /// </summary>
        public override string ViewTitle => this.ItemToEdit?.Id == null ? "Nouvelle adresse" : "Modification d'une adresse";

        /// <summary>
        /// Gets the subtitle.
        /// </summary>
        public override string ViewSubtitle
        {
            get
            {
                // A new address shows "Création"; an existing one shows its name, or an empty
                // string when the name is null.
                if (this.ItemToEdit?.Id is null) return "Création"; else return this.ItemToEdit.Name ?? "";
            }
        }

        /// <summary>
        /// Gets the geometry of the view title icon.
        /// </summary>
        public override Geometry ViewGeometry => FindGeometry("MapMarkerRadius");


        
        /// <summary>
        /// Constructor
        /// </summary>
        public AddressEditViewModel(int? addressId = null, int? customedId = null)
        {
            // Only the two ids are set here; every other field keeps its default until
            // RefreshCoreAsync replaces the object.
            this.ItemToEdit = new BAddressToEdit() { Id = addressId, CustomerId = customedId };
        }

        /// <summary>
        /// Reload data to display.
        /// </summary>
        protected override async Task<Object> RefreshCoreAsync()
        {
            if (ItemToEdit != null)
            {
                if (ItemToEdit.Id.HasValue)
                {
                    var address = await this._serviceManager.AddressGetForEditAsync(this.ItemToEdit.Id);
                    // If the service returns null, the seeded item is kept, so the form opens with
                    // empty fields.
                    if (address != null) this.ItemToEdit = address;
                }
            }
            return null;
        }



        /// <summary>
        /// Asynchronous method to refresh data
        /// </summary>
        protected override async Task OnLoadedAsync()
        {
            // Loading goes straight through RefreshCoreAsync, so an existing address is fetched as
            // soon as the view appears.
            await this.RefreshCoreAsync();
        }


        protected override async Task<BaseSaveResponse?> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                var result = await _serviceManager.AddressSaveAsync(this.ItemToEdit);
                if (result is not null)
                {
                    // With SavedItemId written back, a new address now carries an id, so ViewTitle
                    // and ViewSubtitle evaluate to the edit texts.
                    this.ItemToEdit.Id = result.SavedItemId;
                    this.Result = this.ItemToEdit;
                }
                return result;
            }
            else return null;
        }
    }
}
