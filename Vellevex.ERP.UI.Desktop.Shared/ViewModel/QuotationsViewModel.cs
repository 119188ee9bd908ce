/*
 * Lists quotations with text, state, date-range and page filters. It also opens, duplicates,
 * deletes, switches state and creates an invoice from the selection. The filter properties only
 * write to BaseFiltersModel and raise a notification. The OnPropertyChanged override turns any
 * notification whose name starts with "Filter_" or "IsState" into OnFilterChanged. Selection
 * changes refresh the selection totals and the enabled state of the selection commands. A
 * RequestRefreshQuotations message re-runs the search.
 */
using System.Collections.ObjectModel;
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
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

/// <summary>
/// Liste des devis : recherche (texte, états, dates, pages), ouverture, duplication, suppression et changement d'état
/// </summary>
public partial class QuotationsViewModel : ListViewModelBase<QuotationToList, QuotationsViewModelFilters>
{
    #region Propriétés

    public override string ViewTitle => "Devis";
    public override Geometry ViewGeometry => FindGeometry("FileDocumentEditOutline");

    /// <summary>
    /// Each entry pairs a QuotationToList property name with the label shown in the sort choice. A
    /// new array is built on every read.
    /// </summary>
    public override IReadOnlyList<SortMemberValue> SortMembers => new[] {
        new SortMemberValue(nameof(QuotationToList.QuotationNumber), "Numéro"),
        new SortMemberValue(nameof(QuotationToList.SendingDate), "Date d'émission"),
        new SortMemberValue(nameof(QuotationToList.ValidityDate), "Date de validité"),
        new SortMemberValue(nameof(QuotationToList.State), "État"),
        new SortMemberValue(nameof(QuotationToList.ManifestationDebut), "Début de l'évènement"),
        new SortMemberValue(nameof(QuotationToList.TotalHT), "Total HT")
    };

    /// <summary>
    /// These setters don't compare old and new values. Every assignment raises a "Filter_"
    /// notification and so requests a search through the override.
    /// </summary>
    public DateTime? Filter_SendingDateStart { get => BaseFiltersModel.Filter_SendingDateStart; set { BaseFiltersModel.Filter_SendingDateStart = value; OnPropertyChanged(); } }
    public DateTime? Filter_SendingDateEnd { get => BaseFiltersModel.Filter_SendingDateEnd; set { BaseFiltersModel.Filter_SendingDateEnd = value; OnPropertyChanged(); } }
    public DateTime? Filter_ValidDateStart { get => BaseFiltersModel.Filter_ValidDateStart; set { BaseFiltersModel.Filter_ValidDateStart = value; OnPropertyChanged(); } }
    public DateTime? Filter_ValidDateEnd { get => BaseFiltersModel.Filter_ValidDateEnd; set { BaseFiltersModel.Filter_ValidDateEnd = value; OnPropertyChanged(); } }
    public DateTime? Filter_ManifDateStart { get => BaseFiltersModel.Filter_ManifDateStart; set { BaseFiltersModel.Filter_ManifDateStart = value; OnPropertyChanged(); } }
    public DateTime? Filter_ManifDateEnd { get => BaseFiltersModel.Filter_ManifDateEnd; set { BaseFiltersModel.Filter_ManifDateEnd = value; OnPropertyChanged(); } }
    public DateTime? Filter_ManifDateEndedBefore { get => BaseFiltersModel.Filter_ManifDateEndedBefore; set { BaseFiltersModel.Filter_ManifDateEndedBefore = value; OnPropertyChanged(); } }

    /// <summary>
    /// Each flag maps to one QuotationState in GetSelectedStates. Their "IsState" names are what
    /// make the override request a search.
    /// </summary>
    public bool IsStateComposing { get => BaseFiltersModel.IsStateComposing; set { BaseFiltersModel.IsStateComposing = value; OnPropertyChanged(); } }
    public bool IsStateSent { get => BaseFiltersModel.IsStateSent; set { BaseFiltersModel.IsStateSent = value; OnPropertyChanged(); } }
    public bool IsStateAccepted { get => BaseFiltersModel.IsStateAccepted; set { BaseFiltersModel.IsStateAccepted = value; OnPropertyChanged(); } }
    public bool IsStateInvoiced { get => BaseFiltersModel.IsStateInvoiced; set { BaseFiltersModel.IsStateInvoiced = value; OnPropertyChanged(); } }
    public bool IsStateEnded { get => BaseFiltersModel.IsStateEnded; set { BaseFiltersModel.IsStateEnded = value; OnPropertyChanged(); } }
    public bool IsStateRefused { get => BaseFiltersModel.IsStateRefused; set { BaseFiltersModel.IsStateRefused = value; OnPropertyChanged(); } }
    public bool IsStateCancelled { get => BaseFiltersModel.IsStateCancelled; set { BaseFiltersModel.IsStateCancelled = value; OnPropertyChanged(); } }

    /// <summary>
    /// Sums TotalHT over the selected quotations, for example 100 and 250.50 give 350.50. It is
    /// null when nothing is selected, so no total is shown.
    /// </summary>
    public override decimal? ItemsTotal2 => SelectedItems?.Any() == true ? SelectedItems?.OfType<QuotationToList>()?.Sum(o => o.TotalHT) : null;

    #endregion

    #region Constructeurs

    /// <summary>
    /// Registered once per instance, so any RequestRefreshQuotations sent after a save elsewhere
    /// reloads this list.
    /// </summary>
    public QuotationsViewModel()
    {
        // Souscriptions aux message
        Messenger_RegisterMessages<RequestRefreshQuotations>(ReceiveAndRefresh);
    }

    #endregion

    #region Surcharges

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        // The prefix test is what ties filters to searching: a new filter property reloads the
        // list only if its name keeps one of these prefixes.
        if (!string.IsNullOrWhiteSpace(e.PropertyName)
            && (e.PropertyName.StartsWith("Filter_") || e.PropertyName.StartsWith("IsState")))
            OnFilterChanged();

        // The base still raises the event for every property, filter or not, after the filter
        // change has been requested.
        base.OnPropertyChanged(e);
    }

    protected override void OnSelectionChanged()
    {
        // The three totals depend on the selection, so they are re-raised here.
        OnPropertyChanged(nameof(ItemsTotal1));
        OnPropertyChanged(nameof(ItemsTotal2));
        OnPropertyChanged(nameof(ItemsTotal3));
        // The three selection commands re-evaluate their CanExecute here. CreateInvoice shares
        // CanDuplicate.
        DuplicateCommand.NotifyCanExecuteChanged();
        SwitchStateCommand.NotifyCanExecuteChanged();
        CreateInvoiceCommand.NotifyCanExecuteChanged();
    }

    protected override async Task OnLoadedAsync()
    {
        // Loading runs the refresh command, not the search command used by the planning view.
        await RefreshCommand.ExecuteAsync(null);
    }

    protected override async Task<object?> RefreshCoreAsync()
    {
        // Task.Yield only makes the method asynchronous; the null result carries no data.
        await Task.Yield();
        return null;
    }

    /// <summary>
    /// Nouveau devis
    /// </summary>
    protected override async Task AddAsync()
    {
        // A new quotation opens in a separate window with no id.
        await ShowAsWindowAsync<QuotationEditView>(new QuotationEditViewModel());
    }

    /// <summary>
    /// Ouverture du devis sélectionné
    /// </summary>
    protected override async Task EditAsync(QuotationToList? obj)
    {
        // Without an argument, the current selection is used. With neither, nothing opens.
        obj ??= SelectedItem;
        if (obj is not null)
        {
            await ShowAsWindowAsync<QuotationEditView>(new QuotationEditViewModel(obj.Id));
        }
    }

    protected override bool CanDelete(QuotationToList? obj)
    {
        // The argument is ignored: deletion is allowed as soon as one row is selected, whether
        // through SelectedItem or SelectedItems.
        return SelectedItem is not null || SelectedItems?.Any() == true;
    }

    /// <summary>
    /// Suppression du devis sélectionné ou des devis sélectionnés
    /// </summary>
    protected override async Task DeleteAsync(QuotationToList? obj)
    {
        // More than one selected row goes through the bulk service call. Duplicate ids are
        // removed, and the count feeds the confirmation text, for example "les 3 devis
        // sélectionnés".
        if (SelectedItems?.Count > 1)
        {
            var quotationIds = SelectedItems.OfType<QuotationToList>().Select(o => o.Id).Distinct().ToArray();
            await ConfirmDeletionAndActAsync($"les {quotationIds.Length} devis sélectionnés",
                async () => { await _serviceManager.QuotationsDeleteAsync(quotationIds); });
        }
        else
        {
            // With one row or none, the argument or else the current selection is deleted by its
            // id, and its number is shown in the confirmation.
            obj ??= SelectedItem;
            if (obj is not null)
            {
                await ConfirmDeletionAndActAsync($"le devis {obj.QuotationNumber}",
                    async () => { await _serviceManager.QuotationDeleteAsync(obj.Id); });
            }
        }
    }

    public override async Task<BaseSearchResponse<QuotationToList>?> SearchCoreAsync()
    {
        // Sends the free text, the checked states, the three date ranges plus the "ended before"
        // date, two null criteria and the current page and sort to the service.
        return await _serviceManager.QuotationSearchAsync(
            Filter,
            GetSelectedStates(),
            Filter_SendingDateStart, Filter_SendingDateEnd,
            Filter_ValidDateStart, Filter_ValidDateEnd,
            Filter_ManifDateStart, Filter_ManifDateEnd, Filter_ManifDateEndedBefore,
            null, null,
            GetPaginationRequest());
    }

    #endregion

    #region Commandes

    /// <summary>
    /// Duplication du devis sélectionné
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanDuplicate))]
    private async Task DuplicateAsync()
    {
        if (SelectedItem is not null)
        {
            // The same editor as EditAsync is opened with the selected id and a true flag.
            await ShowAsWindowAsync<QuotationEditView>(new QuotationEditViewModel(SelectedItem.Id, true));
        }
    }

    private bool CanDuplicate() => SelectedItem is not null;

    /// <summary>
    /// Changement d'état des devis sélectionnés
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanSwitchState))]
    private async Task SwitchStateAsync()
    {
        // Every selected quotation is wrapped in a BQuotationSwitchState, and all of them are
        // edited together in one window.
        var quotations = SelectedItems?.OfType<QuotationToList>().ToList();
        if (quotations?.Any() == true)
        {
            var itemToEdit = new BQuotationSwitchStateToEdit
            {
                Items = new ObservableCollection<BQuotationSwitchState>(quotations.Select(o => new BQuotationSwitchState(o)))
            };
            await ShowAsWindowAsync<QuotationsSwitchStateView>(new QuotationsSwitchStateViewModel(itemToEdit));
        }
    }

    private bool CanSwitchState() => SelectedItems?.Any() == true;

    /// <summary>
    /// Facture du devis sélectionné (l'éditeur de facture reçoit la facture faite du devis)
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanDuplicate))]
    private async Task CreateInvoiceAsync()
    {
        // The full quotation is loaded from the service before an invoice is built from it. If the
        // load returns null, no window opens.
        var quotation = SelectedItem is not null ? await _serviceManager.QuotationGetForEditAsync(SelectedItem.Id) : null;
        if (quotation is not null)
        {
            await ShowAsWindowAsync<InvoiceEditView>(new InvoiceEditViewModel(invoice: new BInvoiceToEdit(quotation)));
        }
    }

    #endregion

    #region Méthodes internes

    private List<QuotationState> GetSelectedStates()
    {
        // Only the checked states are listed. IsStateEnded maps to QuotationState.Terminated, and
        // with nothing checked an empty list is returned.
        var states = new List<QuotationState>();
        if (IsStateComposing) states.Add(QuotationState.Composing);
        if (IsStateSent) states.Add(QuotationState.Sent);
        if (IsStateAccepted) states.Add(QuotationState.Accepted);
        if (IsStateInvoiced) states.Add(QuotationState.Invoiced);
        if (IsStateEnded) states.Add(QuotationState.Terminated);
        if (IsStateRefused) states.Add(QuotationState.Refused);
        if (IsStateCancelled) states.Add(QuotationState.Cancelled);
        return states;
    }

    public void ReceiveAndRefresh(object recipient, ValueChangedMessage<short> message)
    {
        // The search runs on the recipient given by the messenger, not on this instance. The
        // message's short value isn't read.
        if (recipient is QuotationsViewModel vm)
        {
            vm.SearchCommand.Execute(null);
        }
    }

    #endregion
}
