/*
 * Edits one VAT rate, or creates one when no ID is given. The constructor stores a placeholder
 * holding only the ID. On load, an existing ID is fetched from the service manager and replaces
 * the placeholder. The title, subtitle and whether the rate can be edited all follow from whether
 * the ID is null. Saving sends the current item to the service manager and returns its save
 * response.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Media;
using Vellevex.ERP.UI.Desktop.Shared.Helper;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Managers;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    /// <summary>
    /// ViewModel for VATRateEditView
    /// </summary>
    [SystemViewModel]
    internal class VATRateEditViewModel : FormViewModelBase<BVATRateToEdit>
    {
        public override Geometry ViewGeometry => FindGeometry("FilePercent");

        public override string ViewTitle => ItemToEdit?.Id is null ? "Nouveau taux de TVA" : "Modification d'un taux de TVA";
        /// <summary>
        /// The P format multiplies by 100, so a Rate of 0.055 is shown as roughly 5.50 %, with
        /// spacing and decimal mark set by the current culture. The default marker is added only
        /// when IsDefault is true.
        /// </summary>
        public override string ViewSubtitle => ItemToEdit?.Id is null ? "Création" : $"{ItemToEdit.Rate:P} {(ItemToEdit.IsDefault ? "(par défaut)" : string.Empty)}";

        public VATRateEditViewModel(int? vatRateId = null)
        {
            // A null vatRateId means creation; the title, subtitle and IsRateEditEnabled all test
            // this Id.
            ItemToEdit = new BVATRateToEdit { Id = vatRateId };
        }

        protected async override Task<object> RefreshCoreAsync()
        {
            if (ItemToEdit is not null)
            {
                // A new rate has nothing to fetch. If the service returns null, the placeholder is
                // kept, so the form stays in edit mode but stays empty.
                if (ItemToEdit.Id.HasValue)
                {
                    var item = await _serviceManager.VATRateGetForEditAsync(ItemToEdit.Id);
                    if (item is not null)
                        ItemToEdit = item;
                }
            }
            return null;
        }

        /// <summary>
        /// The rate can only be typed when creating a rate; an existing rate shows it read-only.
        /// </summary>
        public bool IsRateEditEnabled => ItemToEdit?.Id is null;

        protected override async Task OnLoadedAsync()
        {
            // RefreshCoreAsync is called directly rather than through the refresh command.
            await RefreshCoreAsync();
        }

        protected override async Task<Vellevex.ERP.Model.Service.Base.BaseSaveResponse> SaveCoreAsync()
        {
            if (ItemToEdit is not null)
                return await _serviceManager.VATRateSaveAsync(ItemToEdit);

            return null;
        }
    }
}
