/*
 * Loads one payment mode for editing, or starts a blank one when no Id is given, and sends it to
 * the service on save. The title and subtitle switch between the creation and modification texts
 * depending on whether the item has an Id.
 */
using System.Windows.Media;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal class PaymentModeEditViewModel : FormViewModelBase<BPaymentModeToEdit>
    {
        public override Geometry ViewGeometry => FindGeometry("AccountCash");

        public override string ViewTitle
        {
            get
            {
                if (ItemToEdit?.Id is null)
                    return "Nouveau mode de paiement";
                else
                    return "Modification d'un mode de paiement";
            }
        }

        public override string ViewSubtitle
        {
            get
            {
                // For an existing item the subtitle joins ShortName and Designation with a space.
                if (ItemToEdit?.Id is null)
                    return "Création";
                else
                    return ItemToEdit.ShortName + " " + ItemToEdit.Designation;
            }
        }

        public PaymentModeEditViewModel(int? paymentModeId = null)
        {
            ItemToEdit = new BPaymentModeToEdit { Id = paymentModeId };
        }

        protected override async Task<object?> RefreshCoreAsync()
        {
            if (ItemToEdit != null)
            {
                // Skips the service call for a new item, so the form keeps the empty object built
                // by the constructor.
                if (ItemToEdit.Id.HasValue)
                {
                    var responseObject = await _serviceManager.PaymentModeGetForEditAsync(ItemToEdit.Id);
                    if (responseObject != null)
                    {
                        ItemToEdit = responseObject;
                    }
                }
            }

            return null;
        }

        protected override async Task OnLoadedAsync()
        {
            await RefreshCoreAsync();
        }

        protected override async Task<Model.Service.Base.BaseSaveResponse?> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                // Returns the service response unchanged to the base class. The edited item's Id
                // is not updated here.
                return await _serviceManager.PaymentModeSaveAsync(ItemToEdit);
            }

            return null;
        }
    }
}
