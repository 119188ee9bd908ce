/*
 * Dialog list for choosing articles. RefreshCoreAsync loads the article categories, each wrapped
 * in a selectable item, and loads kits only when ShowSelectedKit is set. A kit can be forced by
 * id, fetched alone and set as SelectedKit. Otherwise it is chosen from the Kits list, optionally
 * preselected by SelectedKitId. SearchCoreAsync sends the text filter, the checked category ids,
 * the selected kit and the availability flag, then drops the ids in AlreadySelectedArticles from
 * the page it gets back. Ticking a category or changing the kit both call OnFilterChanged, so the
 * list follows every filter change.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

/// <summary>
/// Sélection d'articles, filtrés par texte, catégories et kit (disponibilités en magasin et dans le kit si demandées)
/// </summary>
internal partial class ArticleSelectViewModel : ListSelectDialogViewModelBase<ArticleSearchToList>
{
    // --- PROPRIÉTÉS ---
    [ObservableProperty]
    private ObservableCollection<BArticleCategoryToSelect>? categories;

    /// <summary>
    /// Ids removed from each search result. When it is null or empty, nothing is removed.
    /// </summary>
    public IEnumerable<int>? AlreadySelectedArticles { get; set; }
    /// <summary>
    /// Used only when kits are loaded (ShowSelectedKit) and no kit is forced. It preselects the
    /// matching entry of Kits.
    /// </summary>
    public int? SelectedKitId { get; }

    [ObservableProperty]
    private ObservableCollection<KitToList>? kits;

    [ObservableProperty]
    private KitToList? selectedKit;

    /// <summary>
    /// When set, only this kit is fetched and becomes SelectedKit. Kits is not filled in that case.
    /// </summary>
    public int? ForcedSelectedKitId { get; }

    public override string ViewTitle => "Articles";

    public override IReadOnlyList<SortMemberValue> SortMembers =>
    [
        new(nameof(ArticleSearchToList.Name), "Nom"),
        new(nameof(ArticleSearchToList.Code), "Code"),
    ];

    public bool ShowSelectedKit { get; }
    public bool CheckAvailableQuantity { get; private set; }
    public bool ShowAvailabilityMagasin => CheckAvailableQuantity;

    /// <summary>
    /// The kit availability column needs both the availability check and a chosen kit. It is
    /// re-notified whenever SelectedKit changes.
    /// </summary>
    public bool ShowAvailabilityKit => CheckAvailableQuantity && SelectedKit is not null;

    public ArticleSelectViewModel(IEnumerable<int>? alreadySelectedArticles = null, int? selectedKitId = null, int? forcedSelectedKitId = null, bool checkAvailableQuantity = false, bool showSelectedKit = false) : base(true, true)
    {
        AlreadySelectedArticles = alreadySelectedArticles;
        SelectedKitId = selectedKitId;
        ForcedSelectedKitId = forcedSelectedKitId;
        CheckAvailableQuantity = checkAvailableQuantity;
        ShowSelectedKit = showSelectedKit;
        // The default sort is by article name, ascending, matching the first entry of SortMembers.
        SortMemberPath = "Name";
        SortDirection = ListSortDirection.Ascending;
    }

    protected override async Task<object?> RefreshCoreAsync()
    {
        await RefreshArticleCategoriesAsync();
        // Without ShowSelectedKit, SelectedKitId and ForcedSelectedKitId are never used and
        // SelectedKit stays null.
        if (ShowSelectedKit)
            await RefreshKitsAsync();
        return await Task.FromResult<object?>(null);
    }

    public override async Task<BaseSearchResponse<ArticleSearchToList>?> SearchCoreAsync()
    {
        // Null when Categories is null, and an empty array when no category is ticked.
        var articleCategoryIds = Categories?.Where(o => o.IsSelected).Select(o => o.Id).ToArray();
        // The selected kit's id is passed both as a one-element array and as a separate argument.
        // With no kit, both are null.
        int[]? kitIds = SelectedKit is not null ? [SelectedKit.Id] : null;
        var response = await _serviceManager.ArticleSearchAsync(Filter, FilterIsActive, null, articleCategoryIds, kitIds, SelectedKit?.Id, CheckAvailableQuantity, GetPaginationRequest());
        // The exclusion runs on the page already returned, so a page can show fewer rows than
        // requested. For example, a page of 20 rows containing 3 already-selected articles shows
        // 17.
        if (response is not null && response.Items is not null && AlreadySelectedArticles is not null && AlreadySelectedArticles.Any())
        {
            response.Items = response.Items
                .Where(o => !AlreadySelectedArticles.Any(id => id == o.Id));
        }
        return response;
    }

    private async Task RefreshArticleCategoriesAsync()
    {
        var articleCategoriesSearchResponse = await _serviceManager.ArticleCategoriesSearchAsync(null, true, PaginationRequest.Empty);
        if (articleCategoriesSearchResponse is not null && articleCategoriesSearchResponse.Items is not null)
        {
            // Each category returned by the service is wrapped so it can carry its own IsSelected
            // state.
            Categories = new ObservableCollection<BArticleCategoryToSelect>(
                articleCategoriesSearchResponse.Items.Select(o => new BArticleCategoryToSelect(o)));
        }
        else
        {
            Categories = new ObservableCollection<BArticleCategoryToSelect>();
        }
        // The handler is removed before it is added, so each category has at most one subscription
        // even if this runs again on the same objects.
        Categories.ForEach(c =>
        {
            c.PropertyChanged -= ArticleCategory_PropertyChanged;
            c.PropertyChanged += ArticleCategory_PropertyChanged;
        });
    }

    /// <summary>
    /// Any property change on a category re-filters, whatever the property name. In practice this
    /// means ticking or unticking.
    /// </summary>
    void ArticleCategory_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        OnFilterChanged();
    }

    private async Task RefreshKitsAsync()
    {
        if (ForcedSelectedKitId is not null)
        {
            // The kit is looked up by id alone, with the first two search arguments null.
            var kits = await _serviceManager.KitSearchAsync(null, null, [ForcedSelectedKitId.Value]);

            // SelectedKit is set only when exactly one kit comes back. With zero or several
            // results it keeps its previous value.
            if (kits is not null && kits.Items is not null && kits.Items.Count() == 1)
                SelectedKit = kits.Items.FirstOrDefault();
        }
        else
        {
            var kitsResponse = await _serviceManager.KitSearchAsync(null, true, null);

            // A null response leaves Kits and SelectedKit unchanged.
            if (kitsResponse?.Items is not null)
            {
                Kits = new ObservableCollection<KitToList>(kitsResponse.Items);
                if (SelectedKitId.HasValue)
                {
                    // If SelectedKitId matches no loaded kit, SelectedKit becomes null.
                    SelectedKit = Kits.FirstOrDefault(o => o.Id == SelectedKitId);
                }
            }
        }
    }

    /// <summary>
    /// A change of SelectedKit updates the availability column visibility and the clear command,
    /// and re-runs filtering. These steps happen before the base class raises the change itself.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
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
        // The check avoids reassigning when no kit is selected.
        if (SelectedKit is not null)
            SelectedKit = null;
    }

    /// <summary>
    /// Re-evaluated from OnPropertyChanged each time SelectedKit changes.
    /// </summary>
    bool CanClearSelectedKit() => SelectedKit is not null;
}
