/*
 * Invoice list. The filters live in BaseFiltersModel: sending date range, due date range and four
 * state flags. Setting any of them raises a property change. The OnPropertyChanged override turns
 * every name containing "Filter" or "IsState" into OnFilterChanged. SearchCoreAsync maps the
 * ticked flags to InvoiceState values. Totals count credit notes as negative. Commands open the
 * editor for a new invoice, a new credit note, an edit, a duplicate or a credit from an invoice.
 * Other commands open a dunning dialog, open automatic payment for the selection, or delete one or
 * several invoices. A RequestRefreshInvoices message re-runs the search.
 */
using System.ComponentModel;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class InvoicesViewModel : ListViewModelBase<InvoiceToList, InvoicesViewModelFilters>
    {
        #region Properties

        public override string ViewTitle => "Factures";
        public override Geometry ViewGeometry => FindGeometry("CurrencyEur");

        public override IReadOnlyList<SortMemberValue> SortMembers =>
        [
            new(nameof(InvoiceToList.InvoiceNumber), "N° de pièce"),
            new(nameof(InvoiceToList.SendingDate), "Date d'émission"),
            new(nameof(InvoiceToList.DueDate), "Date d'échéance"),
            new(nameof(InvoiceToList.Customer_Billing_Name), "Nom du client"),
            new(nameof(InvoiceToList.TotalTTC), "Total TTC")
        ];

        /// <summary>
        /// Each filter property only forwards to BaseFiltersModel and raises its own name. The
        /// override of OnPropertyChanged then triggers filtering because the name contains "Filter"
        /// or "IsState".
        /// </summary>
        public DateTime? Filter_SendingDateStart
        {
            get => BaseFiltersModel.Filter_SendingDateStart;
            set { BaseFiltersModel.Filter_SendingDateStart = value; OnPropertyChanged(); }
        }

        public DateTime? Filter_SendingDateEnd
        {
            get => BaseFiltersModel.Filter_SendingDateEnd;
            set { BaseFiltersModel.Filter_SendingDateEnd = value; OnPropertyChanged(); }
        }

        public DateTime? Filter_DueDateStart
        {
            get => BaseFiltersModel.Filter_DueDateStart;
            set { BaseFiltersModel.Filter_DueDateStart = value; OnPropertyChanged(); }
        }

        public DateTime? Filter_DueDateEnd
        {
            get => BaseFiltersModel.Filter_DueDateEnd;
            set { BaseFiltersModel.Filter_DueDateEnd = value; OnPropertyChanged(); }
        }

        public bool IsStateComposing
        {
            get => BaseFiltersModel.IsStateComposing;
            set { BaseFiltersModel.IsStateComposing = value; OnPropertyChanged(); }
        }

        public bool IsStateSent
        {
            get => BaseFiltersModel.IsStateSent;
            set { BaseFiltersModel.IsStateSent = value; OnPropertyChanged(); }
        }

        public bool IsStateRetardPaiement
        {
            get => BaseFiltersModel.IsStateRetardPaiement;
            set { BaseFiltersModel.IsStateRetardPaiement = value; OnPropertyChanged(); }
        }

        public bool IsStateRegle
        {
            get => BaseFiltersModel.IsStateRegle;
            set { BaseFiltersModel.IsStateRegle = value; OnPropertyChanged(); }
        }

        // Totaux, avoirs comptés en négatif : HT et TTC de la sélection, reste à régler de la sélection et de la recherche
        public override decimal? ItemsTotal2 => SignedSum(SelectedItems?.OfType<InvoiceToList>(), o => o.TotalHT);
        /// <summary>
        /// For example, selecting an invoice of 120 TTC and a credit note of 30 TTC gives 90. With
        /// nothing selected the value is null, not 0.
        /// </summary>
        public override decimal? ItemsTotal3 => SignedSum(SelectedItems?.OfType<InvoiceToList>(), o => o.TotalTTC);
        public decimal? ItemsTotalRegulationSelection => SignedSum(SelectedItems?.OfType<InvoiceToList>(), o => o.Regulation_RemainingAmount);
        /// <summary>
        /// Computed over Items, the rows returned by the last search. It is re-notified whenever
        /// Items changes.
        /// </summary>
        public decimal? ItemsTotalRegulationDisplay => SignedSum(Items, o => o.Regulation_RemainingAmount);

        /// <summary>
        /// Sum skips null amounts, and negating a null stays null. For example, 100, a credit of 40
        /// and a null amount give 60. A null or empty sequence gives null.
        /// </summary>
        private static decimal? SignedSum(IEnumerable<InvoiceToList>? invoices, Func<InvoiceToList, decimal?> amount)
            => invoices?.Any() == true ? invoices.Sum(o => o.IsCredit ? -amount(o) : amount(o)) : null;

        #endregion

        #region Constructor

        /// <summary>
        /// The handler re-runs the search when another screen asks for the invoices to be
        /// refreshed.
        /// </summary>
        public InvoicesViewModel()
        {
            // Souscriptions aux messages
            Messenger_RegisterMessages<RequestRefreshInvoices>(ReceiveAndRefresh);
        }

        #endregion

        #region Methods

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.PropertyName))
            {
                // This is a substring match, so every property whose name contains "Filter" or
                // "IsState" re-filters. That includes the forwarding properties above.
                if (e.PropertyName.Contains("Filter") || e.PropertyName.Contains("IsState"))
                    OnFilterChanged();

                // Items is replaced by each search, so the displayed total due must be recomputed.
                if (e.PropertyName == nameof(Items))
                    OnPropertyChanged(nameof(ItemsTotalRegulationDisplay));
            }
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Every selection change recomputes the four totals and re-evaluates the four commands
        /// that depend on the selection.
        /// </summary>
        protected override void OnSelectionChanged()
        {
            OnPropertyChanged(nameof(ItemsTotal1));
            OnPropertyChanged(nameof(ItemsTotal2));
            OnPropertyChanged(nameof(ItemsTotal3));
            OnPropertyChanged(nameof(ItemsTotalRegulationSelection));

            DuplicateCommand.NotifyCanExecuteChanged();
            DuplicateToCreditCommand.NotifyCanExecuteChanged();
            DunningCommand.NotifyCanExecuteChanged();
            AutomaticRegulationCommand.NotifyCanExecuteChanged();
        }

        protected override async Task OnLoadedAsync()
        {
            // Loading executes RefreshCommand. Its core here only yields and returns null.
            await RefreshCommand.ExecuteAsync(null);
        }

        protected override async Task<object?> RefreshCoreAsync()
        {
            // The yield keeps the method asynchronous. Nothing is loaded.
            await Task.Yield();
            return null;
        }

        public override async Task<BaseSearchResponse<InvoiceToList>?> SearchCoreAsync()
        {
            // Each ticked flag adds one state. For example, IsStateSent and IsStateRegle give
            // [Envoye, Regle]. With none ticked, null is sent instead of an empty list.
            var filterStates = new List<InvoiceState>();
            if (IsStateComposing)
                filterStates.Add(InvoiceState.Projet);
            if (IsStateSent)
                filterStates.Add(InvoiceState.Envoye);
            if (IsStateRetardPaiement)
                filterStates.Add(InvoiceState.Retard_Paiement);
            if (IsStateRegle)
                filterStates.Add(InvoiceState.Regle);

            return await _serviceManager.InvoiceSearchAsync(Filter, filterStates.Any() ? filterStates : null,
                Filter_SendingDateStart, Filter_SendingDateEnd, Filter_DueDateStart, Filter_DueDateEnd, null,
                GetPaginationRequest());
        }

        protected override async Task AddAsync()
        {
            await ShowAsWindowAsync<InvoiceEditView>(new InvoiceEditViewModel());
        }

        /// <summary>
        /// Nouvel avoir
        /// </summary>
        [RelayCommand]
        private async Task AddCreditAsync()
        {
            // Opens an empty editor in credit note mode.
            await ShowAsWindowAsync<InvoiceEditView>(new InvoiceEditViewModel(isCredit: true));
        }

        protected override async Task EditAsync(InvoiceToList? obj)
        {
            obj ??= SelectedItem;
            if (obj != null)
            {
                await ShowAsWindowAsync<InvoiceEditView>(new InvoiceEditViewModel(obj.Id));
            }
        }

        /// <summary>
        /// Both duplicate commands need a single current item, not a multiple selection.
        /// </summary>
        private bool CanDuplicate() => SelectedItem != null;

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private async Task DuplicateAsync()
        {
            if (SelectedItem != null)
            {
                // The copy keeps the credit flag of the source, so duplicating a credit note
                // yields a credit note.
                await ShowAsWindowAsync<InvoiceEditView>(new InvoiceEditViewModel(SelectedItem.Id, openForDuplicate: true, isCredit: SelectedItem.IsCredit));
            }
        }

        /// <summary>
        /// Avoir reprenant la facture sélectionnée
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private async Task DuplicateToCreditAsync()
        {
            if (SelectedItem != null)
            {
                // Always opens a credit note built from the selected invoice, whatever its own
                // type.
                await ShowAsWindowAsync<InvoiceEditView>(new InvoiceEditViewModel(SelectedItem.Id, isCredit: true, duplicateToAvoir: true));
            }
        }

        protected override async Task DeleteAsync(InvoiceToList? obj)
        {
            // A single invoice, passed in or current, takes priority. Bulk deletion runs only when
            // both are null and SelectedItems is not empty.
            obj ??= SelectedItem;
            if (obj != null)
            {
                await ConfirmDeletionAndActAsync($"la facture {obj.InvoiceNumber}",
                    async () => { await _serviceManager.InvoiceDeleteAsync(obj.Id); });
            }
            else if (SelectedItems?.Any() == true)
            {
                // OfType keeps only invoices, and Distinct removes repeated ids before the bulk
                // call.
                int[] ids = SelectedItems.OfType<InvoiceToList>().Select(o => o.Id).Distinct().ToArray();
                await ConfirmDeletionAndActAsync($"les {SelectedItems.Count} factures sélectionnées",
                    async () => { await _serviceManager.InvoicesDeleteAsync(ids); });
            }
        }

        /// <summary>
        /// Enabled only when the current invoice has a dunning to apply with an id.
        /// </summary>
        private bool CanDunning() => SelectedItem?.DunningToApply?.Id != null;

        /// <summary>
        /// Relance de la facture sélectionnée, arrivée à échéance
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanDunning))]
        private async Task DunningAsync()
        {
            // The pattern captures the dunning settings id used to load the dunning form.
            if (SelectedItem?.DunningToApply?.Id is int dunningSettingsId)
            {
                var vm = new InvoiceDunningEditViewModel
                {
                    Invoice = SelectedItem,
                    ItemToEdit = await _serviceManager.InvoiceDunningGetForEditAsync(SelectedItem.Id, dunningSettingsId)
                };
                // The dialog opens only if the service returned a form to edit.
                if (vm.ItemToEdit != null)
                {
                    await ShowAsDialogAsync<InvoiceDunningEditView>(vm);
                }
            }
        }

        /// <summary>
        /// Enabled as soon as at least one invoice is in the selection.
        /// </summary>
        private bool CanAutomaticRegulation() => SelectedItems?.OfType<InvoiceToList>().Any() == true;

        /// <summary>
        /// Règlement automatique des factures sélectionnées
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanAutomaticRegulation))]
        private async Task AutomaticRegulationAsync()
        {
            var invoices = SelectedItems?.OfType<InvoiceToList>().ToList();
            if (invoices?.Any() == true)
            {
                // The whole list of selected invoices is handed to the automatic payment window.
                await ShowAsWindowAsync<AutomaticRegulationView>(new AutomaticRegulationViewModel(invoices));
            }
        }

        /// <summary>
        /// The search runs on the recipient instance. The message's value is not used.
        /// </summary>
        public void ReceiveAndRefresh(object recipient, ValueChangedMessage<short> message)
        {
            if (recipient is InvoicesViewModel vm)
            {
                vm.SearchCommand.Execute(null);
            }
        }

        #endregion
    }
}
