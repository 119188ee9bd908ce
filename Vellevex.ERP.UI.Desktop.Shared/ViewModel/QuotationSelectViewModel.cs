/*
 * Selection dialog listing quotations in the Closed, Delivery or Sent state, fetched without
 * pagination, with ids already chosen by the caller hidden. Refresh loads the active article
 * categories, wraps each one and subscribes to its changes so that any category edit reruns the
 * filter; when ShowSelectedKit is set, it also loads kits, either only the forced kit or the whole
 * list with SelectedKitId preselected. Any change to SelectedKit updates ShowAvailabilityKit, the
 * clear command and the filter.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using HandyControl.Tools.Extension;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

internal partial class QuotationSelectViewModel : ListSelectDialogViewModelBase<QuotationToList>, IDialogResultable<object>
{
    // --- PROPRIÉTÉS ---
    [ObservableProperty]
    private ObservableCollection<BArticleCategoryToSelect>? categories;

    /// <summary>
    /// Quotation ids excluded from search results; null or empty means nothing is excluded.
    /// </summary>
    public IEnumerable<int>? AlreadySelectedQuotations { get; set; }
    public int? SelectedKitId { get; }

    [ObservableProperty]
    private ObservableCollection<KitToList>? kits;

    [ObservableProperty]
    private KitToList? selectedKit;

    /// <summary>
    /// When set, RefreshKitsAsync fetches only this kit and assigns it directly, leaving Kits
    /// untouched.
    /// </summary>
    public int? ForcedSelectedKitId { get; }

    public override IReadOnlyList<SortMemberValue> SortMembers =>
    [
        new("QuotationNumber", "Numéro"),
        new("SendingDate", "Date d'émission"),
        new("ValidityDate", "Date de validité"),
        new("State", "État"),
        new("ManifestationDebut", "Début de l'évènement"),
        new("TotalHT", "Total HT"),
        new("TotalTTC", "Total TTC")
    ];

    public bool ShowSelectedKit { get; }
    public bool CheckAvailableQuantity { get; private set; }
    public bool ShowAvailabilityMagasin => CheckAvailableQuantity;

    /// <summary>
    /// Computed, so it raises no notification of its own; OnPropertyChanged raises it whenever
    /// SelectedKit changes.
    /// </summary>
    public bool ShowAvailabilityKit => CheckAvailableQuantity && SelectedKit is not null;

    public QuotationSelectViewModel() : base(true, true)
    {
        // Sets the initial sort to Name, ascending.
        SortMemberPath = "Name";
        SortDirection = ListSortDirection.Ascending;
    }

    protected override async Task OnLoadedAsync()
    {
        await RefreshCommand.ExecuteAsync(null);
    }

    protected override async Task<object?> RefreshCoreAsync()
    {
        // Categories are loaded first; kits are loaded only when ShowSelectedKit is true.
        await RefreshArticleCategoriesAsync();
        if (ShowSelectedKit)
            await RefreshKitsAsync();
        return await Task.FromResult<object?>(null);
    }

    public override async Task<BaseSearchResponse<QuotationToList>?> SearchCoreAsync()
    {
        var response = await _serviceManager.QuotationSearchAsync(
            textFilter: Filter,
            States: [QuotationState.Closed, QuotationState.Delivery, QuotationState.Sent],
            pagination: PaginationRequest.Empty);
        // The Where is deferred, so it is evaluated against AlreadySelectedQuotations each time
        // Items is enumerated. For example, with {3, 7} excluded and items 3, 5 and 7, only 5
        // remains.
        if (response is not null && response.Items is not null && AlreadySelectedQuotations is not null && AlreadySelectedQuotations.Any())
        {
            response.Items = response.Items
                .Where(o => !AlreadySelectedQuotations.Any(id => id == o.Id));
        }
        return response;
    }

    private async Task RefreshArticleCategoriesAsync()
    {
        var articleCategoriesSearchResponse = await _serviceManager.ArticleCategoriesSearchAsync(null, isActive: true, pagination: PaginationRequest.Empty);
        if (articleCategoriesSearchResponse is not null && articleCategoriesSearchResponse.Items is not null)
        {
            // Each DTO is wrapped; when the service returns nothing, an empty collection is used
            // so that Categories is never null after this point.
            Categories = new ObservableCollection<BArticleCategoryToSelect>(
                articleCategoriesSearchResponse.Items.Select(o => new BArticleCategoryToSelect(o)));
        }
        else
        {
            Categories = new ObservableCollection<BArticleCategoryToSelect>();
        }
        // Removing the handler before adding it keeps each category subscribed at most once.
        Categories.ForEach(c =>
        {
            c.PropertyChanged -= ArticleCategory_PropertyChanged;
            c.PropertyChanged += ArticleCategory_PropertyChanged;
        });
    }

    /// <summary>
    /// Any property change on any category, whatever its name, reruns the filter.
    /// </summary>
    void ArticleCategory_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        OnFilterChanged();
    }

    private async Task RefreshKitsAsync()
    {
        if (ForcedSelectedKitId is not null)
        {
            var kits = await _serviceManager.KitSearchAsync(null, null, kitsIds: ForcedSelectedKitId == null ? null : [ForcedSelectedKitId.Value]);

            // SelectedKit is set only when exactly one kit matches; otherwise the previous value
            // stays.
            if (kits is not null && kits.Items is not null && kits.Items.Count() == 1)
                SelectedKit = kits.Items.FirstOrDefault();
        }
        else
        {
            var kitsResponse = await _serviceManager.KitSearchAsync(null, null, null);

            if (kitsResponse?.Items is not null)
            {
                Kits = new ObservableCollection<KitToList>(kitsResponse.Items);
                if (SelectedKitId.HasValue)
                {
                    // If no loaded kit has SelectedKitId, SelectedKit becomes null.
                    SelectedKit = Kits.FirstOrDefault(o => o.Id == SelectedKitId);
                }
            }
        }
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        // These updates run before base raises the event for SelectedKit itself.
        if (e.PropertyName == nameof(SelectedKit))
        {
            OnPropertyChanged(nameof(ShowAvailabilityKit));
            ClearSelectedKitCommand.NotifyCanExecuteChanged();
            OnFilterChanged();
        }

        base.OnPropertyChanged(e);
    }

    [RelayCommand(CanExecute = nameof(CanClearSelectedKit))]
    [SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "By Design")]
    private void ClearSelectedKit()
    {
        // Setting null goes through OnPropertyChanged, which disables this command and reruns the
        // filter.
        if (SelectedKit is not null)
            SelectedKit = null;
    }

    bool CanClearSelectedKit() => SelectedKit is not null;
}
