/*
 * Lists payments, with filters on reference date range, manifestation date range and an automatic
 * flag, plus running amount totals. Each filter property stores its value in BaseFiltersModel and
 * raises PropertyChanged; the OnPropertyChanged override matches names containing "Filter" and
 * calls OnFilterChanged. The parameterless constructor subscribes to RequestRefreshRegulations so
 * that another screen can trigger a new search. The filters constructor reuses a given filters
 * object and does not subscribe. Loading runs RefreshCommand, and the search passes the current
 * filter values and pagination to RegulationsSearchAsync.
 */
using System.ComponentModel;
using System.Net.Http;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging.Messages;
using System.Net.Http.Json;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public class RegulationsViewModel : ListViewModelBase<RegulationToList, RegulationsViewModelFilters>
{
    public override string ViewTitle => "Règlements";
    public override System.Windows.Media.Geometry ViewGeometry => FindGeometry("CashFast");

    public override IReadOnlyList<SortMemberValue> SortMembers => new[] {
        new SortMemberValue(nameof(RegulationToList.InvoiceNumber), "Numéro"),
        new SortMemberValue(nameof(RegulationToList.DateRef), "Date"),
        new SortMemberValue(nameof(RegulationToList.Amount), "Montant")
    };

    /// <summary>
    /// Each wrapper writes to BaseFiltersModel first, so OnFilterChanged, which runs from the
    /// raised name, sees the new value.
    /// </summary>
    public DateTime? Filter_RefDateStart
    {
        get => BaseFiltersModel.Filter_RefDateStart;
        set { BaseFiltersModel.Filter_RefDateStart = value; OnPropertyChanged(); }
    }

    public DateTime? Filter_RefDateEnd
    {
        get => BaseFiltersModel.Filter_RefDateEnd;
        set { BaseFiltersModel.Filter_RefDateEnd = value; OnPropertyChanged(); }
    }

    public DateTime? Filter_ManifDateStart
    {
        get => BaseFiltersModel.Filter_ManifDateStart;
        set { BaseFiltersModel.Filter_ManifDateStart = value; OnPropertyChanged(); }
    }

    public DateTime? Filter_ManifDateEnd
    {
        get => BaseFiltersModel.Filter_ManifDateEnd;
        set { BaseFiltersModel.Filter_ManifDateEnd = value; OnPropertyChanged(); }
    }

    public bool Filter_IsAutomatic
    {
        get => BaseFiltersModel.Filter_IsAutomatic;
        set { BaseFiltersModel.Filter_IsAutomatic = value; OnPropertyChanged(); }
    }

    /// <summary>
    /// Total of every loaded item; null when Items is null. It is raised again whenever Items is
    /// replaced.
    /// </summary>
    public decimal? ItemsTotal4 => Items?.Sum(o => o.Amount);

    /// <summary>
    /// Total of the selection only; null when nothing is selected. Entries that are not
    /// RegulationToList are left out of the sum.
    /// </summary>
    public override decimal? ItemsTotal2 => SelectedItems?.Any() == true ? SelectedItems?.OfType<RegulationToList>()?.Sum(o => o.Amount) : null;

    public RegulationsViewModel()
    {
        // Souscriptions aux message
        Messenger_RegisterMessages<RequestRefreshRegulations>(ReceiveAndRefresh);
    }

    /// <summary>
    /// No message subscription is made here, so RequestRefreshRegulations does not reach this
    /// instance.
    /// </summary>
    public RegulationsViewModel(RegulationsViewModelFilters filters) : base(null, false, true)
    {
        BaseFiltersModel = filters;
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(e.PropertyName))
        {
            // Rafraichissements financiers
            if (e.PropertyName.Contains("Filter") ||
                e.PropertyName.Contains("IsState"))
                OnFilterChanged();

            if (e.PropertyName == nameof(Items))
                OnPropertyChanged(nameof(ItemsTotal4));
        }
        base.OnPropertyChanged(e);
    }

    protected override void OnSelectionChanged()
    {
        // Selection changes can alter any total, so all four are raised.
        OnPropertyChanged(nameof(this.ItemsTotal1));
        OnPropertyChanged(nameof(this.ItemsTotal2));
        OnPropertyChanged(nameof(this.ItemsTotal3));
        OnPropertyChanged(nameof(this.ItemsTotal4));
    }

    protected override async Task OnLoadedAsync()
    {
        await RefreshCommand.ExecuteAsync(null);
    }

    protected override async Task<object?> RefreshCoreAsync()
    {
        await Task.Yield();
        return null;
    }

    protected override async Task AddAsync()
    {
        // A null id opens an empty payment form. The list is not refreshed from here.
        var vm = new RegulationEditViewModel(null);
        await ShowAsWindowAsync<RegulationEditView>(vm);
    }

    protected override async Task EditAsync(RegulationToList obj)
    {
        obj ??= SelectedItem;
        if (obj is not null)
        {
            var vm = new RegulationEditViewModel(obj.Id);
            await ShowAsWindowAsync<RegulationEditView>(vm);
        }
    }

    /// <summary>
    /// The argument is ignored; delete is enabled when there is a single selection or a
    /// multi-selection.
    /// </summary>
    protected override bool CanDelete(RegulationToList obj)
    {
        if (SelectedItem is not null || SelectedItems?.Any() == true)
        {
            return true;
        }
        return false;
    }

    protected override async Task DeleteAsync(RegulationToList obj)
    {
        // A single SelectedItem takes priority over SelectedItems, and the obj argument is
        // ignored. The lambda reads SelectedItem again when it runs.
        if (this.SelectedItem is not null)
        {
            await ConfirmDeletionAndActAsync($"le règlement de la facture {(!string.IsNullOrWhiteSpace(this.SelectedItem.InvoiceNumber) ? this.SelectedItem.InvoiceNumber : string.Empty)}",
                async () => { await _serviceManager.RegulationDeleteAsync(this.SelectedItem.Id); });
        }
        else if (SelectedItems?.Any() == true)
        {
            // Ids are deduplicated, but the confirmation text counts SelectedItems, which includes
            // any duplicates or non-payment entries.
            var regulationIds = SelectedItems.OfType<RegulationToList>().Select(o => o.Id).Distinct().ToArray();
            await ConfirmDeletionAndActAsync($"les {this.SelectedItems.Count} règlements sélectionnés",
                async () => { await _serviceManager.RegulationsDeleteAsync(regulationIds); });
        }
    }

    public override async Task<BaseSearchResponse<RegulationToList>> SearchCoreAsync()
    {
        return await _serviceManager.RegulationsSearchAsync(
            Filter, null, Filter_RefDateStart, Filter_RefDateEnd, null, null, Filter_IsAutomatic, true, Filter_ManifDateStart, Filter_ManifDateEnd,
            GetPaginationRequest());
    }

    public void ReceiveAndRefresh(object recipient, ValueChangedMessage<Int16> message)
    {
        // Only a recipient that is a RegulationsViewModel is refreshed. The message value is not
        // read; any message starts a search on that instance.
        if (recipient is not null and RegulationsViewModel vm)
        {
            vm.SearchCommand.Execute(null);
        }
    }       
}
