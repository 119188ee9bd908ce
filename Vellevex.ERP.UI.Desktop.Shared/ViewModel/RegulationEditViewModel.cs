/*
 * Edits one manual payment for an invoice. The constructor creates a blank record with today's
 * date. Refresh loads the invoices in four states sorted by number and the RIB list. When an id is
 * set, refresh then replaces the blank record with the stored one. After a save without errors,
 * refresh messages are sent for regulations and invoices so their lists reload.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    /// <summary>
    /// Saisie d'un règlement (manuel) d'une facture
    /// </summary>
    public partial class RegulationEditViewModel : FormViewModelBase<BRegulationToEdit>
    {
        #region Properties

        public override Geometry? ViewGeometry => FindGeometry("CashFast");
        /// <summary>
        /// A null Id means the record hasn't been saved yet, so the title reads as a new payment.
        /// </summary>
        public override string ViewTitle => ItemToEdit?.Id == null ? "Nouveau règlement" : "Modification d'un règlement";
        /// <summary>
        /// The subtitle is looked up in the loaded invoices, so it stays empty until
        /// RefreshCoreAsync has filled them.
        /// </summary>
        public override string ViewSubtitle => Invoices?.FirstOrDefault(o => o.Id == ItemToEdit?.InvoiceId)?.InvoiceNumber ?? "";

        /// <summary>
        /// Factures générées, auxquelles le règlement peut se rapporter
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<InvoiceToList> invoices = new();

        /// <summary>
        /// RIB sur lesquels le règlement peut être reçu
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<RIBToList> ribs = new();

        #endregion Properties

        #region ctor

        public RegulationEditViewModel(int? regulationId)
        {
            // The date defaults to today for a new payment. When editing, refresh overwrites it
            // with the stored record.
            ItemToEdit = new BRegulationToEdit { Id = regulationId, DateRef = DateTime.Today };
        }

        #endregion ctor

        #region Refresh / Save

        protected override async Task<object?> RefreshCoreAsync()
        {
            // Only invoices in one of these four states can be chosen, sorted by invoice number.
            var invoicesResponse = await _serviceManager.InvoiceSearchAsync(null,
                new List<InvoiceState> { InvoiceState.Facturée, InvoiceState.Envoye, InvoiceState.Retard_Paiement, InvoiceState.Regle },
                null, null, null, null, null, new PaginationRequest(nameof(InvoiceToList.InvoiceNumber)));
            Invoices = new ObservableCollection<InvoiceToList>(invoicesResponse?.Items ?? Enumerable.Empty<InvoiceToList>());

            var ribsResponse = await _serviceManager.RIBsSearchAsync(null, true, null, PaginationRequest.Empty);
            Ribs = new ObservableCollection<RIBToList>(ribsResponse?.Items ?? Enumerable.Empty<RIBToList>());

            if (ItemToEdit?.Id != null)
            {
                // If the stored record can't be loaded, the blank placeholder with the given id
                // stays in place.
                var newItemToEdit = await _serviceManager.RegulationGetForEditAsync(ItemToEdit.Id);
                if (newItemToEdit != null)
                {
                    ItemToEdit = newItemToEdit;
                }
            }
            // The invoices and possibly the record changed, so the subtitle computed from them is
            // raised again.
            OnPropertyChanged(nameof(ViewSubtitle));
            return null;
        }

        protected override async Task<BaseSaveResponse?> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                var response = await _serviceManager.RegulationSaveAsync(ItemToEdit);
                // Other lists are asked to reload only on a successful save. The response is
                // returned either way, so the base can show its errors.
                if (response != null && !response.HasErrors)
                {
                    Messenger_SendMessage(new RequestRefreshRegulations());
                    Messenger_SendMessage(new RequestRefreshInvoices());
                }
                return response;
            }
            // Without a record there is nothing to save, and null is returned.
            return null;
        }

        #endregion Refresh / Save
    }
}
