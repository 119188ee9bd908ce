/*
 * Edits the single invoice settings record that holds the e-invoicing connection data. Loading the
 * view runs the refresh command, which fetches the record for editing. A save sends it back
 * through the service.
 */
using System.Windows.Media;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class InvoiceSettingsEditViewModel : FormViewModelBase<BInvoiceSettingsToEdit>
    {
        #region Properties

        public override string ViewTitle => "Données de connexion e-invoicing";
        public override string ViewSubtitle => "Portail Public de Facturation (Chorus via PISTE)";
        public override Geometry? ViewGeometry => FindGeometry("KeyLink");

        #endregion Properties

        #region Methode(s)

        protected override async Task OnLoadedAsync()
        {
            // Loading goes through RefreshCommand rather than calling RefreshCoreAsync directly.
            await RefreshCommand.ExecuteAsync(null);
        }
        #endregion Methode(s)

        #region Action method(s)

        protected override async Task<object?> RefreshCoreAsync()
        {
            // Replaces the edited item with whatever the service returns, which can be null.
            ItemToEdit = await _serviceManager.InvoiceSettingsGetForEditAsync();
            return ItemToEdit;
        }

        protected override async Task<BaseSaveResponse> SaveCoreAsync()
        {
            if (ItemToEdit is not null)
            {
                return await _serviceManager.InvoiceSettingsSaveAsync(ItemToEdit);
            }
            // When there is no item to save, an empty response with a null id is returned.
            return new EmptyBaseSaveResponse((int?)null);
        }
        #endregion Action method(s)
    }
}
