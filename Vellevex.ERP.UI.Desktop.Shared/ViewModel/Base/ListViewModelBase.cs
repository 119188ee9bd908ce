/*
 * Base view model for a searchable, paged, sortable list shown in a WPF DataGrid. It also provides
 * a letter directory bar, selection tracking, add/edit/delete commands and an Excel export. Text
 * filter, sort and page size live in a TFilter object, which is loaded per concrete view-model
 * type at construction and saved before each search and on dispose. Changes to the filters, sort
 * or directory entry all lead to OnFilterChanged, which runs SearchCommand. SearchAsync calls the
 * derived SearchCoreAsync, loads Items, tries to reselect the last selected row and then
 * recomputes paging. Paging commands move PageNumber and rerun the refresh command.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Input;
using ExcelApp = Microsoft.Office.Interop.Excel.Application;
using ExcelControl = Microsoft.Office.Interop.Excel._Application;
using ExcelFile = Microsoft.Office.Interop.Excel._Workbook;
using ExcelSheet = Microsoft.Office.Interop.Excel._Worksheet;
using ExcelRange = Microsoft.Office.Interop.Excel.Range;
using ExcelWorkbook = Microsoft.Office.Interop.Excel.Workbook;
using ExcelWorkbooks = Microsoft.Office.Interop.Excel.Workbooks;
using ExcelWorksheet = Microsoft.Office.Interop.Excel.Worksheet;
using ExcelWorksheets = Microsoft.Office.Interop.Excel.Sheets;
using Vellevex.ERP.UI.Desktop.Shared;
using Vellevex.ERP.UI.Desktop.Shared.Configuration;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Base;

#nullable enable

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

/// <summary>
/// TObjectToList is the row type. TFilter needs a public parameterless constructor, because
/// Activator.CreateInstance&lt;TFilter&gt; supplies the default filter and the filter used when
/// serialization is off.
/// </summary>
public abstract class ListViewModelBase<TObjectToList, TFilter> : ViewModelBase
    where TObjectToList : ObjectBase
    where TFilter : BaseFiltersModel
{
    #region Filtres
    /// <summary>
    /// Valeur du filtre de recherche.
    /// </summary>
    public string Filter
    {
        get => BaseFiltersModel.Filter;
        set
        {
            // The value is stored in the filter model, so SerializeFilters saves it with the other
            // filters. The setter then recomputes the directory entry and starts a search.
            BaseFiltersModel.Filter = value;
            OnPropertyChanged();

            OnTextFilterChanged();
        }
    }

    /// <summary>
    /// DeserializeFilters replaces this in the constructor, so this initial instance is only used
    /// until then.
    /// </summary>
    protected virtual TFilter BaseFiltersModel { get; set; } = Activator.CreateInstance<TFilter>();

    /// <summary>
    /// This flag is kept on the view model rather than in BaseFiltersModel, so SerializeFilters
    /// does not save it and it starts as true for every new instance.
    /// </summary>
    protected bool filterShowOnlyActives = true;
    /// <summary>
    /// Uniquement les données actives.
    /// </summary>
    public bool FilterShowOnlyActives
    {
        get => filterShowOnlyActives;
        set
        {
            filterShowOnlyActives = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(FilterIsActive));

            // Changing the flag reruns the search through the same path as the other filters.
            OnFilterChanged();
        }
    }

    /// <summary>
    /// True si uniquement les données actives doivent être retournées, null si toutes les données doivent être retournées.
    /// </summary>
    public bool? FilterIsActive => FilterShowOnlyActives ? true : null;
    /// <summary>
    /// Set once by the constructor; when false, filters are neither loaded nor saved.
    /// </summary>
    protected readonly bool UseFiltersSerialization = true;

    /// <summary>
    /// Valeur du filtre de recherche.
    /// </summary>
    public string? ExcludeFilter
    {
        get => BaseFiltersModel.ExcludeFilter;
        set
        {
            // This follows the same path as Filter, but OnTextFilterChanged chooses the directory
            // entry from Filter alone, so this value has no effect on that choice.
            BaseFiltersModel.ExcludeFilter = value;
            OnPropertyChanged();

            OnTextFilterChanged();
        }
    }

    private bool isSortVisible = false;
    public bool IsSortVisible
    {
        get => isSortVisible;
        set
        {
            SetProperty(ref isSortVisible, value);
        }
    }

    /// <summary>
    /// Critère de tri.
    /// </summary>
    public abstract IReadOnlyList<SortMemberValue> SortMembers { get; }

    /// <summary>
    /// Sens du tri.
    /// </summary>
    public ListSortDirection SortDirection
    {
        get => BaseFiltersModel.SortDirection;
        set
        {
            BaseFiltersModel.SortDirection = value;
            OnPropertyChanged();

            OnSortDirectionChanged();
        }
    }

    public string SortMemberPath
    {
        get => BaseFiltersModel.SortMemberPath;
        set
        {
            BaseFiltersModel.SortMemberPath = value;
            OnPropertyChanged();

            OnSortMemberChanged();
        }
    }

    public bool IsSortAscending
    {
        get => SortDirection == ListSortDirection.Ascending;
        set
        {
            // SortDirection's setter notifies only its own name and starts a search through
            // OnSortDirectionChanged, so IsSortAscending must be raised here for its bindings.
            SortDirection = value ? ListSortDirection.Ascending : ListSortDirection.Descending;
            OnPropertyChanged(nameof(SortDirection));
            OnPropertyChanged(nameof(IsSortAscending));
        }
    }
    #endregion Filtres

    #region Liste des résultats
    /// <summary>
    /// Depending on UseOverrideInsteadOfFillItems, this collection is either replaced on each
    /// search or reused and refilled.
    /// </summary>
    private ObservableCollection<TObjectToList>? items;

    /// <summary>
    /// Liste des items récupérés depuis la base de données, affichés dans la vue.
    /// </summary>
    public ObservableCollection<TObjectToList>? Items
    {
        get => items;
        set
        {
            SetProperty(ref items, value);
        }
    }

    /// <summary>
    /// Updated from the selection only when the selection is non-empty, so it survives a cleared
    /// selection and lets the next search reselect the same row.
    /// </summary>
    public TObjectToList? LastSelectedItem { get; set; }

    public abstract Task<BaseSearchResponse<TObjectToList>?> SearchCoreAsync();

    private ObservableCollection<object>? selectedItems;
    public ObservableCollection<object>? SelectedItems
    {
        get => selectedItems;
        set
        {
            // Reference comparison: handlers move only when a different collection instance is
            // assigned. The old collection then stops driving selection updates, and the same
            // instance is never subscribed twice.
            bool isNewSelectedValue = value != selectedItems;

            if (isNewSelectedValue && selectedItems != null)
            {
                selectedItems.CollectionChanged -= HandleSelectionChanged;
            }

            SetProperty(ref selectedItems, value);

            if (isNewSelectedValue && selectedItems != null)
            {
                selectedItems.CollectionChanged += HandleSelectionChanged;
            }

            // Dependent values and command states are refreshed even when the same instance is
            // assigned again.
            OnPropertyChanged(nameof(SelectedItem));

            AddCommand.NotifyCanExecuteChanged();
            EditCommand.NotifyCanExecuteChanged();
            DeleteCommand.NotifyCanExecuteChanged();
        }
    }

	/// <summary>
	/// Non-null only when the selection holds exactly one TObjectToList. With two rows selected, or
	/// with one selected object of another type, this is null.
	/// </summary>
	public TObjectToList? SelectedItem => SelectedItems?.OfType<TObjectToList>()?.ToArray() is { Length: 1 } selectedArray ? selectedArray[0] : null;
	public string SelectedItemsSummary
	{
		get
		{
			// Counts every selected object, whatever its type; e.g. 0 gives "Aucun élément
			// sélectionné" and 3 gives "3 éléments sélectionnés".
			var length = SelectedItems?.Count ?? 0;
			var plural = length > 1 ? "s" : string.Empty;
			return $"{(length == 0 ? "Aucun" : length.ToString())} élément{plural} sélectionné{plural}";
		}
	}
	/// <summary>
	/// By default all three totals are the number of loaded items. Derived classes can override
	/// them, and SearchAsync raises their notifications after each search.
	/// </summary>
	public virtual decimal? ItemsTotal1 => Items?.Count;
	public virtual decimal? ItemsTotal2 => Items?.Count;
	public virtual decimal? ItemsTotal3 => Items?.Count;
	/// <summary>
	/// False while either the search or the refresh command is running.
	/// </summary>
	public override bool IsEnabled => !SearchCommand.IsRunning && !RefreshCommand.IsRunning;

	/// <summary>
	/// When false, the constructor creates one Items collection and FillItems refills it in place.
	/// When true, each search assigns a new collection.
	/// </summary>
	protected readonly bool UseOverrideInsteadOfFillItems = true;

	public ListViewModelBase() : this(null)
	{
	}

	/// <summary>
	/// Créée une nouvelle instance.
	/// </summary>
	public ListViewModelBase(string? dialogIdentifier, bool useFiltersSerialization = true, bool useOverrideInsteadOfFillItems = true) : base(dialogIdentifier)
	{
		UseFiltersSerialization = useFiltersSerialization;
		UseOverrideInsteadOfFillItems = useOverrideInsteadOfFillItems;

		if (!useOverrideInsteadOfFillItems)
		{
			Items = new ObservableCollection<TObjectToList>();
		}

		// Filters must be loaded before InitPaging and InitSort, which check and complete the
		// loaded PageSize and SortMemberPath. InitSort reads the abstract SortMembers, so derived
		// implementations must work before the derived constructor body has run.
		DeserializeFilters();
		SelectedItems = new ObservableCollection<object>();

		InitPaging();
		InitSort();
		// Picks the default directory entry from the loaded Filter without starting a search.
		InitDirectoryItems();

		PageTotal = 1;

		// Each property change of SearchCommand, such as its running state, is forwarded to
		// RefreshCommandStateChanged.
		SearchCommand.PropertyChanged += SearchCommand_PropertyChanged;
	}

	private void SearchCommand_PropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		RefreshCommandStateChanged();
	}

	/// <summary>
	/// Initialise la pagination.
	/// </summary>
	private void InitPaging(int? pageSize = null)
	{
		// Position sur la première page.
		if (pageSize != null && AvailablePageSizes.Select(o => o.Item1).Contains(pageSize.Value)) BaseFiltersModel.PageSize = pageSize.Value;
		else if (!AvailablePageSizes.Select(o => o.Item1).Contains(BaseFiltersModel.PageSize) && AvailablePageSizes.Count > 1) BaseFiltersModel.PageSize = AvailablePageSizes[^1].Item1;

		// By this point PageSize is the requested size if that size is one of AvailablePageSizes.
		// Otherwise the stored size is kept, or replaced by the last entry (int.MaxValue, shown as
		// "(Tous)") when it is not in the list; e.g. a stored 30 becomes int.MaxValue. The page is
		// reset through the field, so no setter side effects run.
		pageNumber = 1;
		OnPropertyChanged(nameof(PageSize));
		OnPropertyChanged(nameof(PageNumber));
		OnPropertyChanged(nameof(PageTotal));
	}

	/// <summary>
	///  Initialise le tri, la propriété SortMembers doit être valorisée.
	/// </summary>
	private void InitSort(string? sortMemberPath = null, bool isSortVisible = true)
	{
		// An explicit path wins. Otherwise a blank stored path falls back to the first sortable
		// member, or stays blank when SortMembers is empty. Both writes go to the filter model
		// directly, so the SortMemberPath setter does not start a search.
		if (!string.IsNullOrWhiteSpace(sortMemberPath)) BaseFiltersModel.SortMemberPath = sortMemberPath;
		if (string.IsNullOrWhiteSpace(SortMemberPath) && SortMembers.Count > 0) BaseFiltersModel.SortMemberPath = SortMembers[0].SortMemberPath ?? string.Empty;
		SetSortVisibility(isSortVisible);
		OnPropertyChanged(nameof(SortMemberPath));
		OnPropertyChanged(nameof(SortDirection));
		OnPropertyChanged(nameof(IsSortAscending));
	}

	internal void SetSortVisibility(bool isSortVisible = true)
	{
		IsSortVisible = isSortVisible;
	}
	#endregion Liste des résultats

	#region Addition / Edition / Suppression
	/// <summary>
	/// Appends the fixed directory entries in order. Index 0 is the entry chosen while a text
	/// filter is set and index 1 is the default otherwise, matching OnTextFilterChanged.
	/// </summary>
	internal void InitDirectoryItems()
	{
		// Tous.
		DirectoryItems.Add(new DirectoryEntryItem(812, false));
		DirectoryItems.Add(new DirectoryEntryItem(811, "A", "B"));
		DirectoryItems.Add(new DirectoryEntryItem(810, "C", "D"));
		DirectoryItems.Add(new DirectoryEntryItem(809, "E", "F"));
		DirectoryItems.Add(new DirectoryEntryItem(808, "G", "H"));
		DirectoryItems.Add(new DirectoryEntryItem(807, "I", "J"));
		DirectoryItems.Add(new DirectoryEntryItem(806, "K", "L"));
		DirectoryItems.Add(new DirectoryEntryItem(805, "M", "N", "O"));
		DirectoryItems.Add(new DirectoryEntryItem(804, "P", "Q", "R"));
		DirectoryItems.Add(new DirectoryEntryItem(803, "S", "T"));
		DirectoryItems.Add(new DirectoryEntryItem(802, "U", "V"));
		DirectoryItems.Add(new DirectoryEntryItem(801, "W", "X", "Y", "Z"));
		DirectoryItems.Add(new DirectoryEntryItem(800, true, false));
		// Assigned through the field, so the SelectedDirectoryItem setter does not start a search
		// during construction.
		var defaultIndex = string.IsNullOrEmpty(Filter) ? 1 : 0;
		selectedDirectoryItem = DirectoryItems.ElementAt(defaultIndex);
		OnPropertyChanged(nameof(SelectedDirectoryItem));
	}
	private AsyncRelayCommand? _addCommand;
    /// <summary>
    /// Commande d'ajout.
    /// </summary>
    public AsyncRelayCommand AddCommand => _addCommand ??= new AsyncRelayCommand(AddAsync, CanAdd);

    protected abstract Task AddAsync();

    protected virtual bool CanAdd() => true;

    private AsyncRelayCommand<TObjectToList?>? _editCommand;
    /// <summary>
    /// Commande pour éditer un élément de la liste.
    /// </summary>
    public AsyncRelayCommand<TObjectToList?> EditCommand => _editCommand ??= new(o => EditAsync(o ?? SelectedItem), CanEdit);

    protected abstract Task EditAsync(TObjectToList? obj);

    /// <summary>
    /// Détermine s'il est possible d'éditer. Par défaut, actif si une ligne de la liste est sélectionnée.
    /// Pour une surcharge, appeler CanEdit sans argument.
    /// </summary>
    protected virtual bool CanEdit(TObjectToList? obj)
    {
        obj ??= SelectedItem;
        return obj != null;
    }

    private AsyncRelayCommand<TObjectToList?>? _deleteCommand;
    /// <summary>
    /// Commande pour supprimer un élément de la liste.
    /// </summary>
    public AsyncRelayCommand<TObjectToList?> DeleteCommand => _deleteCommand ??= new(DeleteAsync, CanDelete);

    /// <summary>
    /// Unlike EditCommand, the parameter is passed through unchanged, so DeleteAsync receives null
    /// when none is given. CanDelete accepts several selected rows, because it checks for any
    /// selected TObjectToList rather than SelectedItem.
    /// </summary>
    protected abstract Task DeleteAsync(TObjectToList? obj);

    /// <summary>
    /// Détermine s'il est possible de supprimer. Par défaut, actif si une ligne de la liste est sélectionnée.
    /// Pour une surcharge, appeler CanDelete sans argument.
    /// </summary>
    protected virtual bool CanDelete(TObjectToList? obj) =>
        (SelectedItems?.OfType<TObjectToList>()?.Any() ?? false) || obj != null;
    #endregion Addition / Edition / Suppression

    #region Sélection
    private void HandleSelectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
		// LastSelectedItem keeps its value when the selection is emptied, e.g. when a page change
		// clears it, so TryRecoverLastSelectedItem can find the row again.
		if (selectedItems is { Count: > 0 })
		{
			LastSelectedItem = selectedItems.OfType<TObjectToList>().LastOrDefault();
		}

		OnPropertyChanged(nameof(SelectedItem));

        // Command availability depends on the selection, so each change re-evaluates it.
        AddCommand.NotifyCanExecuteChanged();
        EditCommand.NotifyCanExecuteChanged();
        DeleteCommand.NotifyCanExecuteChanged();

        OnPropertyChanged(nameof(SelectedItemsSummary));
        OnSelectionChanged();
    }

	/// <summary>
	/// Adds the first loaded item matching the selector to the selection, which raises
	/// HandleSelectionChanged. The result is true only when exactly one TObjectToList is selected
	/// afterwards, so it can also be true when nothing was added.
	/// </summary>
	protected virtual bool TryRecoverLastSelectedItem(Func<TObjectToList, bool> selector)
	{
		if (LastSelectedItem != null)
		{
			var itemToSelect = Items?.FirstOrDefault(selector);
			if (itemToSelect != null)
			{
				SelectedItems?.Add(itemToSelect);
			}
		}

		return SelectedItem != null;
	}

	protected abstract void OnSelectionChanged();
    #endregion Sélection

    #region Paging
    private int pageNumber;
    public int PageNumber
    {
        get => pageNumber;
        set
        {
            SetProperty(ref pageNumber, value);
        }
    }

    private int pageTotal;
    public int PageTotal
    {
        get => pageTotal;
        set
        {
            SetProperty(ref pageTotal, value);
        }
    }

    public int PageSize
    {
        get => BaseFiltersModel.PageSize;
        set
        {
            // The setter raises no change notification itself. OnPageSizeChanged reruns the
            // refresh command so data reloads with the new size.
            BaseFiltersModel.PageSize = value;
            OnPageSizeChanged();
        }
    }

    private int summaryItemsBegin;
    public int SummaryItemsBegin
    {
        get => summaryItemsBegin;
        set
        {
            SetProperty(ref summaryItemsBegin, value);
        }
    }

    private int summaryItemsEnd;
    public int SummaryItemsEnd
    {
        get => summaryItemsEnd;
        set
        {
            SetProperty(ref summaryItemsEnd, value);
        }
    }

    private int summaryItemsTotal;
    public int SummaryItemsTotal
    {
        get => summaryItemsTotal;
        set
        {
            SetProperty(ref summaryItemsTotal, value);
        }
    }

    public string SummaryDisplay => $"{SummaryItemsBegin} à {SummaryItemsEnd} sur {SummaryItemsTotal}";
    /// <summary>
    /// A new array is built on each read. The last entry's int.MaxValue page size puts all items on
    /// one page.
    /// </summary>
    public IReadOnlyList<Tuple<int, string>> AvailablePageSizes => new[]
    {
        new Tuple<int, string>(20, "20"),
        new Tuple<int, string>(50, "50"),
        new Tuple<int, string>(100, "100"),
        new Tuple<int, string>(200, "200"),
        new Tuple<int, string>(500, "500"),
        new Tuple<int, string>(int.MaxValue, "(Tous)"),
    };

	/// <summary>
	/// Re-evaluates and then runs the refresh command, so results reload with the current page
	/// size.
	/// </summary>
	internal virtual void OnPageSizeChanged()
	{
        RefreshCommand?.NotifyCanExecuteChanged();
        RefreshCommand?.Execute(null);
    }

    private RelayCommand? _goToFirstPageCommand = null;
    /// <summary>
    /// Commande pour se positionner sur la première page.
    /// </summary>
    public RelayCommand GoToFirstPageCommand => _goToFirstPageCommand ??= new RelayCommand(() => GoToFirstPage(), CanGoToFirstPage);
    /// <summary>
    /// The first and previous commands are enabled only when PageNumber &gt; 1, and the next and
    /// last commands only when PageNumber &lt; PageTotal. UpdatePaginatedResult re-evaluates all
    /// four after each search.
    /// </summary>
    private bool CanGoToFirstPage() => PageNumber > 1;

    public void GoToFirstPage(bool keepSelection = false)
    {
        // Unless keepSelection is set, the selection is cleared before the refresh. Clearing
        // leaves LastSelectedItem intact for recovery.
        PageNumber = 1;
        if (!keepSelection)
        {
            SelectedItems?.Clear();
        }

        RefreshCommand?.Execute(null);
    }

    private RelayCommand? _goToPreviousPageCommand = null;

    /// <summary>
    /// Commande pour aller à la page précédente.
    /// </summary>
    public RelayCommand GoToPreviousPageCommand => _goToPreviousPageCommand ??= new RelayCommand(GoToPreviousPage, CanGoToPreviousPage);


    private bool CanGoToPreviousPage() => PageNumber > 1;
    private void GoToPreviousPage()
    {
        // PageNumber changes before the refresh, so the next request reads the new page.
        PageNumber--;
        SelectedItems?.Clear();
        RefreshCommand.Execute(null);
    }

    private RelayCommand? _goToNextPageCommand = null;

    /// <summary>
    /// Commande pour aller à la page suivante.
    /// </summary>
    public RelayCommand GoToNextPageCommand => _goToNextPageCommand ??= new RelayCommand(GoToNextPage, CanGoToNextPage);


    private bool CanGoToNextPage() => PageNumber < PageTotal;
    private void GoToNextPage()
    {
        PageNumber++;
        SelectedItems?.Clear();
        RefreshCommand.Execute(null);
    }

    private RelayCommand? _goToLastPageCommand = null;

    /// <summary>
    /// Commande pour se positionner sur la dernière page.
    /// </summary>
    public RelayCommand GoToLastPageCommand => _goToLastPageCommand ??= new RelayCommand(() => GoToLastPage(), CanGoToLastPage);

    private bool CanGoToLastPage() => PageNumber < PageTotal;
    /// <summary>
    /// UpdatePaginatedResult calls this with keepSelection true when the current page lies beyond
    /// the new total.
    /// </summary>
    private void GoToLastPage(bool keepSelection = false)
    {
        PageNumber = PageTotal;
        if (!keepSelection)
        {
            SelectedItems?.Clear();
        }

        RefreshCommand.Execute(null);
    }

    /// <summary>
    /// Met à jour les informations de pagination, suite à l'appel d'un Service.
    /// </summary>
    protected internal void UpdatePaginatedResult(int totalItemsCount, int? suggestedPageIndex)
    {
        // A null Items or a non-positive page size collapses paging to a single page.
        if (Items == null)
        {
            PageNumber = 1;
            PageTotal = 1;
        }
        else if (PageSize <= 0)
        {
            PageNumber = 1;
            PageTotal = 1;
        }
        else
        {
            // Rounds up: 45 items at 20 per page give 2.25, so 3 pages. With the "(Tous)" size of
            // int.MaxValue, any non-zero count gives 1 page. Zero items give 0, which is corrected
            // to 1 below.
            PageTotal = (int)Math.Round((decimal)totalItemsCount / PageSize, 0, MidpointRounding.ToPositiveInfinity);
            if (PageTotal == 0)
            {
                PageTotal = 1;
            }

            // A suggested page is taken only when it fits within the new total.
            if (suggestedPageIndex != null && suggestedPageIndex <= PageTotal)
            {
                PageNumber = suggestedPageIndex.Value;
            }

            // When the current page is now past the end, e.g. page 5 of a result that shrank to 3
            // pages, it jumps to the last page and refreshes again. The summary below is left to
            // that new run.
            if (PageNumber > PageTotal)
            {
                GoToLastPage(keepSelection: true);
                return;
            }
        }

        // E.g. page 2 at 20 per page with 20 loaded items gives 21 to 40; an empty page 1 gives 0
        // to 0.
        SummaryItemsBegin = ((PageNumber - 1) * PageSize) + (Items?.Count > 0 ? 1 : 0);
        SummaryItemsEnd = (SummaryItemsBegin > 0 ? (SummaryItemsBegin - 1) : 0) + (Items?.Count ?? 0);
        SummaryItemsTotal = totalItemsCount;

        OnPropertyChanged(nameof(SummaryDisplay));

        GoToFirstPageCommand.NotifyCanExecuteChanged();
        GoToPreviousPageCommand.NotifyCanExecuteChanged();
        GoToNextPageCommand.NotifyCanExecuteChanged();
        GoToLastPageCommand.NotifyCanExecuteChanged();
    }
    #endregion Paging

    #region Directory
    /// <summary>
    /// Packs the directory letters, page, page size and sort into a request, with the sort
    /// direction written as "ASC" or "DESC". SelectedIds keeps only the distinct positive ids of
    /// selected objects that are ObjectWithId.
    /// </summary>
    protected virtual PaginationRequest GetPaginationRequest()
    {
        return new PaginationRequest
        {
            BeginsWith = SelectedDirectoryItem?.Letters,
            PageNumber = PageNumber,
            PageSize = PageSize,
            SortColumn = SortMemberPath,
            SortDirection = IsSortAscending ? "ASC" : "DESC",
            SelectedIds = SelectedItems?.OfType<ObjectWithId>().Where(o => o.Id > 0).Select(o => o.Id).Distinct()
        };
    }

    private ObservableCollection<DirectoryEntryItem>? directoryItems;
    /// <summary>
    /// Created on first access, so InitDirectoryItems can fill it during construction.
    /// </summary>
    public ObservableCollection<DirectoryEntryItem> DirectoryItems => directoryItems ??= new ObservableCollection<DirectoryEntryItem>();

    /// <summary>
    /// Holds the last chosen entry that had letters; it is restored when the text filter is
    /// cleared.
    /// </summary>
    private DirectoryEntryItem? previousDirectoryEntryItem;
    private DirectoryEntryItem? selectedDirectoryItem;
    public DirectoryEntryItem? SelectedDirectoryItem
    {
        get => selectedDirectoryItem;
        set
        {
            // Side effects run only when the value actually changes. An entry without letters is
            // selected but not remembered.
            if (SetProperty(ref selectedDirectoryItem, value))
            {
                if (selectedDirectoryItem != null && selectedDirectoryItem.Letters != null)
                {
                    previousDirectoryEntryItem = selectedDirectoryItem;
                }

                OnDirectoryEntryChanged();
            }
        }
    }

    internal virtual void OnDirectoryEntryChanged()
    {
        OnFilterChanged();
    }
    #endregion Directory

    #region Search
    private RelayCommand? eraseSearchCommand;
    public RelayCommand EraseSearchCommand => eraseSearchCommand ??= new(EraseSearch, CanEraseSearch);

    public bool CanEraseSearch() => !string.IsNullOrWhiteSpace(Filter);

    public void EraseSearch()
    {
        Filter = string.Empty;
        EraseSearchCommand.NotifyCanExecuteChanged();
    }

    private AsyncRelayCommand? searchCommand;

    public AsyncRelayCommand SearchCommand => searchCommand ??= new(SearchAsync, CanSearch);

    /// <summary>
    /// Détermine s'il est possible de rechercher. Par défaut, actif.
    /// </summary>
    protected virtual bool CanSearch()
    {
        return true;
    }

    internal virtual void OnTextFilterChanged()
    {
        // Non-blank text switches to entry 0. Cleared text restores the last entry with letters,
        // or entry 1 if there is none.
        if (!string.IsNullOrWhiteSpace(Filter))
        {
            // The field is written directly, so OnDirectoryEntryChanged does not start its own
            // search. One search then runs through OnFilterChanged below.
            selectedDirectoryItem = DirectoryItems.ElementAtOrDefault(0);
        }
        else if (previousDirectoryEntryItem is not null)
        {
            selectedDirectoryItem = previousDirectoryEntryItem;
        }
        else
        {
            selectedDirectoryItem = DirectoryItems.ElementAtOrDefault(1);
        }
        OnPropertyChanged(nameof(SelectedDirectoryItem));

        EraseSearchCommand.NotifyCanExecuteChanged();

        OnFilterChanged();
    }

    internal virtual void OnSortMemberChanged()
    {
        OnFilterChanged();
    }

    internal virtual void OnSortDirectionChanged()
    {
        OnFilterChanged();
    }
	/// <summary>
	/// Every filter, sort and directory change ends here and starts a search at once.
	/// </summary>
	protected virtual void OnFilterChanged()
	{
		SearchCommand.NotifyCanExecuteChanged();
		SearchCommand.Execute(null);
	}
    #endregion Search

    #region Commands
    /// <summary>
    /// Identifies the most recent search. Each SearchAsync run stores a new token, and results from
    /// an older run that finishes later are dropped.
    /// </summary>
    private Guid _lastSearchToken;
    /// <summary>
    /// Lance une nouvelle recherche en renseignant les items,
    /// met à jour les informations de pagination.
    /// </summary>
	public virtual async Task SearchAsync()
	{
		var currentSearchToken = Guid.NewGuid();
		_lastSearchToken = currentSearchToken;
		// Filters are saved before the search, so the stored state matches the latest request.
		SerializeFilters();

		var response = await SearchCoreAsync();

		// E.g. run A starts, then run B starts, then A completes: A's token no longer matches, so
		// its response is ignored and only B's response fills Items.
		if (response is not null && _lastSearchToken == currentSearchToken)
		{
			// The old collection is emptied first. In override mode it is then replaced, and a
			// null item list leaves it empty in either mode.
			Items?.Clear();
			if (UseOverrideInsteadOfFillItems)
				OverrideItems(response.Items);
			else
				FillItems(response.Items);
			// The base TryRecoverLastSelectedItem calls the selector only when LastSelectedItem is
			// set, which the null-forgiving operator relies on.
			var wasLastSelectedItemRecovered = TryRecoverLastSelectedItem(o => o.EqualsForSelection(LastSelectedItem!));
			// Paging is updated after Items is filled, because UpdatePaginatedResult reads
			// Items.Count.
			UpdatePaginatedResult(response.TotalItemsCount, response.PageNumberSuggested);
			if (wasLastSelectedItemRecovered)
			{
				var dataGrid = GetDataGridControl();
				dataGrid?.ScrollIntoView(dataGrid.SelectedItem);
			}
		}

		// These notifications are raised even for a null or stale response.
		OnPropertyChanged(nameof(Items));
		OnPropertyChanged(nameof(ItemsTotal1));
		OnPropertyChanged(nameof(ItemsTotal2));
		OnPropertyChanged(nameof(ItemsTotal3));
	}

	/// <summary>
	/// Assigning a new collection raises Items through SetProperty, so bound views switch to the
	/// new list.
	/// </summary>
	private void OverrideItems(IEnumerable<TObjectToList>? items)
	{
		if (items != null)
		{
			Items = new ObservableCollection<TObjectToList>(items);
			UpdateDataGridLayout();
		}
	}

	/// <summary>
	/// Appends into the existing collection, creating it if needed, so bindings keep the same
	/// instance.
	/// </summary>
	private void FillItems(IEnumerable<TObjectToList>? items)
	{
		if (items != null)
		{
			Items ??= new ObservableCollection<TObjectToList>();
			foreach (var item in items)
				Items.Add(item);
			UpdateDataGridLayout();
		}
	}

	/// <summary>
	/// No value is set here, so it is null unless overridden, and grid lookups then return null.
	/// </summary>
	public virtual string DataGridName { get; } 
	
	private DataGrid? GetDataGridControl()
	{
		if (!string.IsNullOrWhiteSpace(DataGridName))
		{
			return Application.Current.MainWindow.FindChild<DataGrid>(DataGridName);
		}

		return null;
	}

	/// <summary>
	/// Briefly sets each column to Auto width and lays out the grid, then restores the previous
	/// width, so columns are re-measured against the new rows.
	/// </summary>
	private void UpdateDataGridLayout()
	{
		var dataGrid = GetDataGridControl();

		if (dataGrid is not null)
		{
			foreach (var column in dataGrid.Columns)
			{
				var width = column.Width;
				column.Width = DataGridLength.Auto;
				dataGrid.UpdateLayout();
				column.Width = width;
			}
			dataGrid.UpdateLayout();
		}
	}

	/// <summary>
	/// The base refresh runs first and the search is then awaited, so the refresh completes only
	/// after results are loaded.
	/// </summary>
	protected override async Task RefreshAsync()
    {
        await base.RefreshAsync();
        await SearchCommand.ExecuteAsync(null);
    }
    #endregion Commands

    #region Export Excel
    /// <summary>
    /// Returning null, which is the default, makes the export do nothing for that list. The tuples
    /// are passed to ToDataTable to choose the exported columns.
    /// </summary>
    protected virtual List<Tuple<string, string>>? GetPropertiesForExport()
    {
        return null;
    }

    private AsyncRelayCommand? exportItemsToExcelCommand = null;
    /// <summary>
    /// Commande pour exporter les données vers Excel.
    /// </summary>
    public AsyncRelayCommand ExportItemsToExcelCommand => exportItemsToExcelCommand ??= new(ExportItemsToExcelAsync);
    private async Task ExportItemsToExcelAsync()
    {
        if (Items != null)
        {
            // An empty list shows a message; a null Items does nothing.
            if (Items.Count == 0)
            {
                await ShowInformationAsync("Export Excel", "Aucune ligne à exporter !");
            }
            else
            {
                var propertiesForExport = GetPropertiesForExport();
                if (propertiesForExport != null)
                {
                    try
                    {
                        // Only what Items currently holds is exported. Errors are logged and not
                        // rethrown.
                        ExportDataToExcel(Items.ToList(), propertiesForExport);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex);
                    }
                    finally
                    {
                        // Collects and finalizes repeatedly until no COM wrappers wait for
                        // cleanup, so the Excel interop objects are released.
                        do
                        {
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                        } while (Marshal.AreComObjectsAvailableForCleanup());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a workbook in a new Excel instance and leaves it open and visible to the user instead
    /// of saving it.
    /// </summary>
    private static void ExportDataToExcel<T>(List<T> items, List<Tuple<string, string>> propertiesForExport, string[]? workbookNames = null) where T : class
    {
        ExcelApp? excelApp = null;
        ExcelFile? excelFile = null;
        object missingValue = Type.Missing;

        excelApp = new ExcelApp();
        excelFile = excelApp.Workbooks.Add(missingValue);

        var mainDataTable = items.ToDataTable(propertiesForExport);
        // One sheet is added per name. Without names, a single sheet named "Feuille1 " is added.
        foreach (var workbookName in workbookNames ?? new[] { "Feuille1 " })
        {
            if (excelFile.Worksheets.Add(missingValue, missingValue, missingValue, missingValue) is ExcelWorksheet worksheet)
            {
                worksheet.Name = workbookName;
                worksheet.Columns.AutoFit();
                var dateTimeColumns = new List<int>();
                // Header captions go across row 1 from A1, and the indexes of DateTime columns are
                // recorded for formatting.
                for (var colIndex = 0; colIndex < mainDataTable.Columns.Count; colIndex++)
                {
                    var column = mainDataTable.Columns[colIndex];
                    if (column.DataType == typeof(DateTime))
                    {
                        dateTimeColumns.Add(colIndex);
                    }
                    var cell = worksheet.Range["A1"].Offset[0, colIndex];
                    if (cell != null)
                    {
                        cell.Value = column.Caption;
                    }
                }
                if (mainDataTable.Rows.Count > 0)
                {
                    for (var rowIndex = 0; rowIndex < mainDataTable.Rows.Count; rowIndex++)
                    {
                        var rowValues = mainDataTable.Rows[rowIndex].ItemArray;
                        // Each data row fills one worksheet row from A2 down, sized to the column
                        // count; e.g. 3 rows of 4 columns fill A2:D4.
                        var row = worksheet.Range["A2"].Offset[rowIndex].Resize[1, mainDataTable.Columns.Count];
                        if (row != null)
                        {
                            row.Value2 = rowValues;
                        }
                    }
                    foreach (var col in dateTimeColumns)
                    {
                        // Each recorded DateTime column gets a day/month/year format over all data
                        // rows.
                        worksheet.Range["A2"].Offset[0, col].Resize[mainDataTable.Rows.Count, 1].NumberFormat = "dd/MM/yyyy";
                    }
                }
                worksheet.Columns.AutoFit();
            }
        }
        // Excel is shown only at the end, after every sheet has been written.
        excelApp.Visible = true;
        excelFile.Activate();
    }
    #endregion Export Excel
    #region Serialization
	/// <summary>
	/// The storage key is the runtime type name plus "-Filters", so each concrete list view model
	/// keeps its own filters. With serialization off, a fresh TFilter is used.
	/// </summary>
	protected virtual void DeserializeFilters()
	{
		this.BaseFiltersModel = UseFiltersSerialization ? Serializer.Deserialize<TFilter>(GetType().Name + "-Filters")! : Activator.CreateInstance<TFilter>();
	}

	protected virtual void SerializeFilters()
	{
		if (UseFiltersSerialization)
			Serializer.Serialize(this.BaseFiltersModel, GetType().Name + "-Filters");
	}
    #endregion Serialization

	protected override void DisposeManaged()
	{
		base.DisposeManaged();
		// Filters are saved once more, and the selection handler is removed so the collection no
		// longer references this view model.
		SerializeFilters();

		if (selectedItems is not null)
		{
			selectedItems.CollectionChanged -= HandleSelectionChanged;
		}
	}
}
