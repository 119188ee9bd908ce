/*
 * Backs the screen that creates, edits or duplicates a nomenclature. OnLoadedAsync runs
 * RefreshCoreAsync, which loads staff profiles and vehicles, then either reads the existing
 * nomenclature into ItemToEdit or initialises a new one from those lists. The user fills
 * ItemToEdit.ArticlesInNomenclature from a selection dialog or a newly created article, and
 * reorders it with four move commands whose availability is re-evaluated whenever SelectedArticles
 * changes. Other costs are added and removed with a live OtherCostsTotal, and dropped files go to
 * FilesVM, which exists only for an existing nomenclature not opened for duplication.
 * SaveCoreAsync sends the whole ItemToEdit to the service.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using GongSolutions.Wpf.DragDrop;
using HandyControl.Tools.Extension;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.Model;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Article;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Staff;
using Vellevex.ERP.Model.Service.Vehicle;
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

internal partial class NomenclatureEditViewModel : FormViewModelBase<BNomenclatureToEdit>, IDropTarget
{
    public override Geometry ViewGeometry => FindGeometry("ListBoxOutline");

    /// <summary>
    /// Chooses the title by whether ItemToEdit has an Id, so a new nomenclature and a duplicate
    /// whose Id was cleared both read as new.
    /// </summary>
    public override string ViewTitle => ItemToEdit?.Id != null ? "Modification d'une nomenclature" : "Nouvelle nomenclature";

    public override string ViewSubtitle => ItemToEdit?.Id is not null ? ItemToEdit?.Name ?? "" : "Création";

    /// <summary>
    /// Null when ItemToEdit or OtherCosts is null; an empty collection gives 0, and costs of 10 and
    /// 2.5 give 12.5.
    /// </summary>
    public decimal? OtherCostsTotal => ItemToEdit?.OtherCosts?.Sum(o => o.Cost);

    private ObservableCollection<BArticleInNomenclatureToEdit> _selectedArticles;
    public ObservableCollection<BArticleInNomenclatureToEdit> SelectedArticles
    {
        get => _selectedArticles;
        set
        {
            // True only on the transition from null to non-null, so the constructor's collection
            // gets the handler once; a collection assigned later is not subscribed.
            bool initialize = _selectedArticles == null && value is not null;
            SetProperty(ref _selectedArticles, value);
            if(initialize && _selectedArticles is not null)
                _selectedArticles.CollectionChanged += HandleSelectedArticlesChanged;
            OnPropertyChanged(nameof(SelectedArticles));
            // All four move commands depend on the selection count, so their CanExecute must be
            // re-queried after each assignment.
            MoveArticleToTopCommand.NotifyCanExecuteChanged();
            MoveArticleToBottomCommand.NotifyCanExecuteChanged();
            MoveArticleUpCommand.NotifyCanExecuteChanged();
            MoveArticleDownCommand.NotifyCanExecuteChanged();
        }
    }

    /// <summary>
    /// Runs when the bound selection is modified in place rather than replaced, which is how the
    /// move buttons enable and disable as the user selects rows.
    /// </summary>
    private void HandleSelectedArticlesChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        OnPropertyChanged(nameof(SelectedArticles));
        MoveArticleToTopCommand.NotifyCanExecuteChanged();
        MoveArticleToBottomCommand.NotifyCanExecuteChanged();
        MoveArticleUpCommand.NotifyCanExecuteChanged();
        MoveArticleDownCommand.NotifyCanExecuteChanged();
    }

    public ObservableCollection<StaffProfileToList> StaffProfiles { get; set; } = new ObservableCollection<StaffProfileToList>();

    public ObservableCollection<VehicleToList> Vehicles { get; set; } = new ObservableCollection<VehicleToList>();

    /// <summary>
    /// Set once in the constructor and read by RefreshCoreAsync after the source nomenclature has
    /// been read.
    /// </summary>
    private bool OpenForDuplicate;

    /// <summary>
    /// A null id means a new nomenclature; an id with openForDuplicate loads that nomenclature and
    /// then drops its Id. The Id set here is what RefreshCoreAsync uses to decide whether to read.
    /// </summary>
    public NomenclatureEditViewModel(int? nomenclatureId = null, bool openForDuplicate = false)
    {
        SelectedArticles = new ObservableCollection<BArticleInNomenclatureToEdit>();
        ItemToEdit = new BNomenclatureToEdit()
        {
            Id = nomenclatureId,
            IsActive = true,
            Color = "#FF000000"
        };
        OpenForDuplicate = openForDuplicate;
        // Files are attached only when editing an existing nomenclature in place; new and
        // duplicated ones start with no files view model.
        FilesVM = nomenclatureId!= null && !OpenForDuplicate ? new NomenclatureAppFilesViewModel(nomenclatureId.Value) : null;
    }

    /// <summary>
    /// Any change on ItemToEdit, such as its OtherCosts collection being replaced, re-raises the
    /// total so the bound figure stays current.
    /// </summary>
    public override void OnItemToEditPropertyChanged(PropertyChangedEventArgs e)
    {
        OnPropertyChanged(nameof(OtherCostsTotal));
    }

    /// <summary>
    /// Staff profiles and vehicles are loaded first because the new-nomenclature branch passes them
    /// to Init. A search that returns no item list leaves the previous contents in place.
    /// </summary>
    protected override async Task<object> RefreshCoreAsync()
    {
        var staffProfileSearch = await _serviceManager.StaffProfileSearchAsync("");
        if (staffProfileSearch?.Items is not null)
        {
            StaffProfiles.ClearAddRange(staffProfileSearch?.Items);
            OnPropertyChanged(nameof(StaffProfiles));
        }

        var vehicleSearch = await _serviceManager.VehicleSearchAsync("");
        if (vehicleSearch?.Items is not null)
        {
            Vehicles.ClearAddRange(vehicleSearch?.Items);
            OnPropertyChanged(nameof(Vehicles));
        }

        if (ItemToEdit?.Id != null)
        {
            var nomenclatureToEdit = await _serviceManager.NomenclatureReadAsync(ItemToEdit.Id.Value);
            // The read result is mapped onto the existing ItemToEdit instance, so the reference
            // bound by the view stays the same.
            ItemToEdit.Map(nomenclatureToEdit);
            if (OpenForDuplicate)
            {
                // Clearing the Id makes the loaded data save as a different nomenclature;
                // InitFiles then finds no Id and leaves FilesVM null.
                ItemToEdit.Id = null;
                InitFiles();
            }
        }
        else
        {
            // Init receives snapshots of the lists just loaded, so later changes to Vehicles or
            // StaffProfiles do not reach it.
            ItemToEdit?.Init(Vehicles.ToList(), StaffProfiles.ToList());
        }
        return null;
    }

    /// <summary>
    /// Creates the files view model from the current Id and triggers its refresh; with a null Id,
    /// FilesVM becomes null and the refresh call is skipped.
    /// </summary>
    private void InitFiles()
    {
        FilesVM = ItemToEdit?.Id != null ? new NomenclatureAppFilesViewModel(ItemToEdit.Id.Value) : null;
        FilesVM?.RefreshCommand?.Execute(null);
    }

    /// <summary>
    /// Hooks PropertyChanged on added costs and unhooks it from removed ones, so editing a cost
    /// updates the total; items that are not BOtherCostToEdit are ignored.
    /// </summary>
    private void OtherCosts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems != null && e.NewItems.Count > 0)
        {
            foreach (var newItem in e.NewItems)
            {
                if (newItem is BOtherCostToEdit otherCost)
                    otherCost.PropertyChanged += OtherCostToEdit_PropertyChanged;
            }
        }
        if (e.OldItems != null && e.OldItems.Count > 0)
        {
            foreach (var oldItem in e.OldItems)
            {
                if (oldItem is BOtherCostToEdit otherCost)
                    otherCost.PropertyChanged -= OtherCostToEdit_PropertyChanged;
            }
        }
        OnPropertyChanged(nameof(OtherCostsTotal));
    }

    private void OtherCostToEdit_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(nameof(OtherCostsTotal));
    }

    protected override async Task OnLoadedAsync()
    {
        await RefreshCoreAsync();
    }

    [RelayCommand]
    public async Task SelectArticle()
    {
        if (ItemToEdit is not null)
        {
            // Collects the ids of articles already present, passing them to the dialog. An article
            // without an id maps to -1 and is filtered out, and the sequence is null when the
            // article collection is null.
            var articleIds = ItemToEdit.ArticlesInNomenclature?.Select(o => o.Article?.Id ?? -1).Where(i => i > 0);
            var selectedItems = await ShowAsDialogAsync<ArticleSelectView>(new ArticleSelectViewModel(articleIds));
            if (selectedItems != null)
            {
                // The dialog result is used only when it is a List<object>, and OfType drops any
                // entry that is not an article.
                if (selectedItems is List<object> selectionEnumerable)
                {
                    var selectedArticles = selectionEnumerable.OfType<ArticleToListBase>().ToList();
                    AddArticlesInNomenclature(selectedArticles);
                }
            }
        }
    }

    [RelayCommand]
    public async Task AddArticle()
    {
        if (ItemToEdit is not null)
        {
            // Opens the article editor; after a successful close, the id of the article just
            // created is used to fetch it and add it to this nomenclature.
            var vm = new ArticleEditViewModel();
            await ShowAsWindowAsync<ArticleEditView>(vm, actionToPerformIfClosedSuccessfully: async () =>
            {
                await SelectNewArticleAsync(vm.ItemToEdit?.Id);
            });
        }
    }

    private async Task SelectNewArticleAsync(int? articleId)
    {
        if(articleId != null)
        {
            // Searches by that single id without pagination, and the article is added only when
            // exactly one match comes back.
            var response = await _serviceManager.ArticleSearchAsync(null, null, articleId is not null ? new[] { articleId.Value } : null, null, null, null, false, PaginationRequest.Empty);
            if (response is not null && response.Items is not null)
            {
                if(response.Items.Count() == 1)
                {
                    List<ArticleToListBase> selectedArticles = new() { response.Items.First() };
                    AddArticlesInNomenclature(selectedArticles);
                }
            }
        }
    }

    /// <summary>
    /// Lazily creates the collection, then wraps each article with quantity 1 and the current
    /// NomenclatureId, which is null for a new nomenclature. No check against articles already
    /// present is made here.
    /// </summary>
    private void AddArticlesInNomenclature(List<ArticleToListBase> newArticles)
    {
        if (ItemToEdit != null && ItemToEdit.ArticlesInNomenclature == null)
        {
            ItemToEdit.ArticlesInNomenclature = new ObservableCollection<BArticleInNomenclatureToEdit>();
        }
        ItemToEdit?.ArticlesInNomenclature.AddRange(newArticles.Select(a =>
        {
            return new BArticleInNomenclatureToEdit()
            {
                Article = new ArticleInNomenclatureToList(a),
                NomenclatureId = ItemToEdit.Id,
                Quantity = 1
            };
        }));
    }

    [RelayCommand]
    private void RemoveArticle(BArticleInNomenclatureToEdit article)
    {
        // Removes only an article that is actually in the collection; a null or foreign argument
        // does nothing.
        if(ItemToEdit != null && article != null
            && ItemToEdit.ArticlesInNomenclature != null && ItemToEdit.ArticlesInNomenclature.Contains(article))
            ItemToEdit.ArticlesInNomenclature.Remove(article);
    }

    /// <summary>
    /// Created on first access and reused, so NotifyCanExecuteChanged reaches the same instance the
    /// view bound to.
    /// </summary>
    public RelayCommand MoveArticleToTopCommand => moveArticleToTopCommand ??= new RelayCommand(MoveArticleToTop, CanMoveArticleToTop);
    private RelayCommand moveArticleToTopCommand;

    /// <summary>
    /// Requires exactly one selected article, more than one article in total, and an ArticleOrder
    /// above 0; this reads the stored ArticleOrder, not the list index.
    /// </summary>
    private bool CanMoveArticleToTop()
    {
        if(SelectedArticles != null && SelectedArticles.Count == 1)
        {
            if (ItemToEdit?.ArticlesInNomenclature?.Count > 1 && SelectedArticles.First().ArticleOrder > 0)
            {
                return true;
            }
        }
        return false;
    }
    public void MoveArticleToTop()
    {
        if (SelectedArticles != null && SelectedArticles.Count == 1 && ItemToEdit != null
            && ItemToEdit.ArticlesInNomenclature != null)
        {
            var article = SelectedArticles.First();
            var oldIndex = ItemToEdit.ArticlesInNomenclature.IndexOf(article);
            // With the article at index 3 it moves to 0; an article already at index 0 is left
            // alone.
            if (oldIndex > 0)
            {
                ItemToEdit.ArticlesInNomenclature.Move(oldIndex, 0);
            }
        }
    }

    public RelayCommand MoveArticleToBottomCommand => moveArticleToBottomCommand ??= new RelayCommand(MoveArticleToBottom, CanMoveArticleToBottom);
    private RelayCommand moveArticleToBottomCommand;

    /// <summary>
    /// Only checks for a single selection; whether the article is already last is decided inside
    /// MoveArticleToBottom.
    /// </summary>
    private bool CanMoveArticleToBottom()
    {
        if (SelectedArticles != null && SelectedArticles.Count == 1)
        {
            return true;
        }
        return false;
    }
    public void MoveArticleToBottom()
    {
        if (SelectedArticles != null && SelectedArticles.Count == 1 && ItemToEdit != null
            && ItemToEdit.ArticlesInNomenclature != null)
        {
            var article = SelectedArticles.First();
            var oldIndex = ItemToEdit.ArticlesInNomenclature.IndexOf(article);
            // With 5 articles and the selected one at index 2 it moves to index 4; one already at
            // index 4 is left alone.
            if (oldIndex < ItemToEdit.ArticlesInNomenclature.Count - 1)
            {
                ItemToEdit.ArticlesInNomenclature.Move(oldIndex, ItemToEdit.ArticlesInNomenclature.Count - 1);
            }
        }
    }

    public RelayCommand MoveArticleUpCommand => moveArticleUpCommand ??= new RelayCommand(MoveArticleUp, CanMoveArticleUp);
    private RelayCommand moveArticleUpCommand;

    private bool CanMoveArticleUp()
    {
        // As with the bottom move, only a single selection is required; MoveArticleUp skips the
        // first article itself.
        if (SelectedArticles != null && SelectedArticles.Count == 1)
        {
            return true;
        }
        return false;
    }
    public void MoveArticleUp()
    {
        if (SelectedArticles != null && SelectedArticles.Count == 1 && ItemToEdit != null
            && ItemToEdit.ArticlesInNomenclature != null)
        {
            var article = SelectedArticles.First();
            var oldIndex = ItemToEdit.ArticlesInNomenclature.IndexOf(article);
            if (oldIndex > 0)
            {
                // Swaps with the previous neighbour, so index 2 becomes 1.
                ItemToEdit.ArticlesInNomenclature.Move(oldIndex, oldIndex - 1);
            }
        }
    }

    public RelayCommand MoveArticleDownCommand => moveArticleDownCommand ??= new RelayCommand(MoveArticleDown, CanMoveArticleDown);
    private RelayCommand moveArticleDownCommand;

    private bool CanMoveArticleDown()
    {
        if (SelectedArticles != null && SelectedArticles.Count == 1)
        {
            return true;
        }
        return false;
    }
    public void MoveArticleDown()
    {
        if (SelectedArticles != null && SelectedArticles.Count == 1 && ItemToEdit != null
            && ItemToEdit.ArticlesInNomenclature != null)
        {
            var article = SelectedArticles.First();
            var oldIndex = ItemToEdit.ArticlesInNomenclature.IndexOf(article);
            if (oldIndex < ItemToEdit.ArticlesInNomenclature.Count -1)
            {
                // Swaps with the next neighbour: with 5 articles, index 2 becomes 3, and the last
                // one stays put.
                ItemToEdit.ArticlesInNomenclature.Move(oldIndex, oldIndex + 1);
            }
        }
    }

    public RelayCommand AddOtherCostCommand => addOtherCostCommand ??= new RelayCommand(AddOtherCost, CanAddOtherCost);
    private RelayCommand addOtherCostCommand;

    private bool CanAddOtherCost()
    {
        // Always enabled; AddOtherCost itself does nothing without an ItemToEdit.
        return true;
    }

    public void AddOtherCost()
    {
        if (ItemToEdit != null)
        {
            // Created on first use so a nomenclature loaded without costs can still receive one.
            ItemToEdit.OtherCosts ??= new ObservableCollection<BOtherCostToEdit>();
            ItemToEdit.OtherCosts.Add(new BOtherCostToEdit()
            {
                NomenclatureId = ItemToEdit.Id,
                Designation = "Nouveau frais"
            });
        }
    }

    public RelayCommand<BOtherCostToEdit> RemoveOtherCostCommand => removeOtherCostCommand ??= new RelayCommand<BOtherCostToEdit>(RemoveOtherCost, CanRemoveOtherCost);
    private RelayCommand<BOtherCostToEdit> removeOtherCostCommand;

    private bool CanRemoveOtherCost(BOtherCostToEdit otherCost)
    {
        // Enables removal only for a cost that belongs to the current nomenclature.
        return otherCost != null && ItemToEdit != null && ItemToEdit.OtherCosts != null && ItemToEdit.OtherCosts.Contains(otherCost);
    }

    public void RemoveOtherCost(BOtherCostToEdit otherCost)
    {
        if (ItemToEdit != null && otherCost != null
            && ItemToEdit.OtherCosts != null && ItemToEdit.OtherCosts.Contains(otherCost))
        {
            ItemToEdit.OtherCosts.Remove(otherCost);
            // Raised here so the total reflects the removal right away.
            OnPropertyChanged(nameof(OtherCostsTotal));
        }
    }

    protected override async Task<BaseSaveResponse> SaveCoreAsync()
    {
        // Saves the whole ItemToEdit, including its articles in their current order and its other
        // costs; without an item there is nothing to send and null is returned.
        if (ItemToEdit is not null)
            return await _serviceManager.NomenclatureSaveAsync(ItemToEdit);
        return null;
    }

    public void DragOver(IDropInfo dropInfo)
    {
        // The insert adorner is set for every drag. Only file drops switch to the files tab and
        // allow a copy; other data leaves Effects as the library set it.
        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;

        var objectInFlow = dropInfo.Data;
        if (objectInFlow is IDataObject obj && obj.GetDataPresent(DataFormats.FileDrop))
        {
            SelectTabByIndex(FILETABINDEX);
            dropInfo.Effects = DragDropEffects.Copy;
        }
    }

    public void Drop(IDropInfo dropInfo)
    {
        var objectDroped = dropInfo.Data;

        if (objectDroped is DataObject obj && obj.ContainsFileDropList())
        {
            var fileList = obj.GetFileDropList();
            if (fileList.Count > 0)
            {
                // Only the first dropped path is used, so dropping three files adds one.
                var sourceFileName = fileList[0];
                if (!string.IsNullOrWhiteSpace(sourceFileName))
                {
                    SelectTabByIndex(FILETABINDEX);
                    // When FilesVM is null, as for a new or duplicated nomenclature, the tab still
                    // switches but no file is added.
                    FilesVM?.AddFileCommand?.Execute(sourceFileName);
                }
            }
        }
    }

    /// <summary>
    /// Generates the public FilesVM property with change notification from this field.
    /// </summary>
    [ObservableProperty]
    private NomenclatureAppFilesViewModel filesVM;
    /// <summary>
    /// Tab index that both drag handlers select before accepting files.
    /// </summary>
    private const int FILETABINDEX = 5;
}
