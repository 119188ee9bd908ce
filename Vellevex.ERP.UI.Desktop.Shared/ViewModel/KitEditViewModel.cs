/*
 * Edits one kit. The kit is loaded by id through the service manager, or left as an empty
 * placeholder when no id is given. The user can attach a nomenclature, whose articles are merged
 * into the kit's article list together with their reference quantities. Articles can also be added
 * from a selection dialog or a creation window, removed, and reordered relative to the grid
 * selection held in SelectedArticles, whose changes re-query the four move commands. A
 * provisioning action opens a movement window for every article below its nomenclature quantity,
 * then reloads the kit's article list. Saving hands ItemToEdit to KitSaveAsync.
 */
using CommunityToolkit.Mvvm.Input;
using HandyControl.Tools.Extension;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
  internal partial class KitEditViewModel : FormViewModelBase<BKitToEdit>, HandyControl.Tools.Extension.IDialogResultable<Object>
  {
    /// <summary>
    /// Gets or sets the selected articles.
    /// </summary>
    private ObservableCollection<BArticleInKitToEdit>? _selectedArticles;
    /// <summary>
    /// When true, the kit fetched in RefreshCoreAsync has its Id cleared, so ViewTitle and
    /// ViewSubtitle, which test Id for null, show the copy as a new kit.
    /// </summary>
    private bool OpenForDuplicate;
    /// <summary>
    /// Backing fields for the commands below; each property getter builds its command with ??= on
    /// first access and then returns the same instance.
    /// </summary>
    private AsyncRelayCommand? selectNomenclatureCommand;
    private RelayCommand? removeNomenclatureCommand;
    private RelayCommand<BArticleInKitToEdit>? removeArticleCommand;
    private RelayCommand? moveArticleToTopCommand;
    private RelayCommand? moveArticleToBottomCommand;
    private RelayCommand? moveArticleUpCommand;
    private RelayCommand? moveArticleDownCommand;

    #region Override view title/subtitle
    public override Geometry ViewGeometry => FindGeometry("PackageVariantClosedCheck")!;
    /// <summary>
    /// A null Id covers both a kit that was never loaded and a duplicate whose Id was cleared after
    /// loading.
    /// </summary>
    public override string ViewTitle => ItemToEdit?.Id == null ? "Nouveau kit" : "Modification d'un kit";
    public override string ViewSubtitle => ItemToEdit?.Id == null ? "Création" : ItemToEdit?.Name ?? "";
    #endregion

    #region Properties
    public ObservableCollection<BArticleInKitToEdit>? SelectedArticles
    {
      get => _selectedArticles;
      set
      {
        // True only when a null collection is replaced by a non-null one, so the CollectionChanged
        // handler is attached once, to the first collection assigned, which is the one the
        // constructor creates.
        var bFirst = _selectedArticles == null && value != null;
        SetProperty(ref _selectedArticles, value, nameof(SelectedArticles));
        if (bFirst && _selectedArticles != null)
        {
          _selectedArticles.CollectionChanged += HandleSelectedArticlesChanged;
        }
        // The move commands can execute only when exactly one row is selected, so their CanExecute
        // must be re-queried whenever the selection object changes.
        OnPropertyChanged(nameof(SelectedArticles));
        MoveArticleToTopCommand.NotifyCanExecuteChanged();
        MoveArticleToBottomCommand.NotifyCanExecuteChanged();
        MoveArticleUpCommand.NotifyCanExecuteChanged();
        MoveArticleDownCommand.NotifyCanExecuteChanged();
      }
    }

    /// <summary>
    /// Raised when items are added to or removed from the selection collection in place, a change
    /// that never passes through the setter; it keeps the move commands' enabled state in step with
    /// the selection count.
    /// </summary>
    private void HandleSelectedArticlesChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      OnPropertyChanged(nameof(SelectedArticles));
      MoveArticleToTopCommand.NotifyCanExecuteChanged();
      MoveArticleToBottomCommand.NotifyCanExecuteChanged();
      MoveArticleUpCommand.NotifyCanExecuteChanged();
      MoveArticleDownCommand.NotifyCanExecuteChanged();
    }
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="KitEditViewModel"/> class.
    /// </summary>
    public KitEditViewModel(Int32? kitId = null, bool openForDuplicate = false)
    {
      // Assigning through the property rather than the field is what subscribes
      // HandleSelectedArticlesChanged. The kit holds only the id until RefreshCoreAsync replaces
      // it.
      SelectedArticles = new ObservableCollection<BArticleInKitToEdit>();
      ItemToEdit = new BKitToEdit { Id = kitId };

      OpenForDuplicate = openForDuplicate;
    }

    /// <summary>
    /// Refreshes the UI.
    /// </summary>
    protected override async Task<Object?> RefreshCoreAsync()
    {

      // Only an existing id triggers a fetch. If the service returns null, the placeholder holding
      // just the id stays in place.
      if (ItemToEdit?.Id != null)
      {
        var kitToRefresh = await _serviceManager.KitGetForEditAsync(ItemToEdit.Id);
        if (kitToRefresh != null)
        {
          if (OpenForDuplicate)
          {
            kitToRefresh.Id = null;
          }
          ItemToEdit = kitToRefresh;
        }
      }

      // A loaded kit may already carry a nomenclature, so the remove command's enabled state is
      // re-evaluated after loading.
      RemoveNomenclatureCommand?.NotifyCanExecuteChanged();

      return null;
    }

    /// <summary>
    /// Refreshes the UI.
    /// </summary>
    protected override async Task OnLoadedAsync()
    {
      // Loading runs the same path as a refresh; the returned value is not used.
      await RefreshCoreAsync();
    }

    /// <summary>
    /// Saves the entity.
    /// </summary>
    protected override async Task<Model.Service.Base.BaseSaveResponse?> SaveCoreAsync()
    {
      // Returns null without calling the service when there is no kit.
      if (ItemToEdit != null)
      {
        return await _serviceManager.KitSaveAsync(ItemToEdit);
      }
      return null;
    }

    #region Select/remove nomenclature command
    public AsyncRelayCommand SelectNomenclatureCommand
    {
      get
      {
        return selectNomenclatureCommand ??= new AsyncRelayCommand(SelectNomenclature, CanSelectNomenclature);
      }
    }

    private Boolean CanSelectNomenclature()
    {
      return true;
    }

    public async Task SelectNomenclature()
    {
      if (ItemToEdit != null)
      {
        // The dialog opens with no preset filters. Its result is read as a List<object>, and only
        // the first NomenclatureToList in it is used.
        var result = await ShowAsDialogAsync<NomenclatureSelectView>(new NomenclatureSelectViewModel(null, null, null));
        if (result != null)
        {
          var results = result as List<object>;
          var nomenclatureAsObject = results?.OfType<NomenclatureToList>().FirstOrDefault();
          if (nomenclatureAsObject != null)
          {
            ItemToEdit.Nomenclature = nomenclatureAsObject;

            //Get and display all the articles for the selected nomenclature
            var nomenclatureArticles = await _serviceManager.NomenclatureGetArticlesAsync(ItemToEdit.Nomenclature.Id);
            if (nomenclatureArticles != null && nomenclatureArticles.Any())
            {
              foreach (var nomenclatureArticle in nomenclatureArticles)
              {
                if (nomenclatureArticle.Article != null)
                {
                  // Merge rule: an article already in the kit, matched by Article.Id, keeps its
                  // current quantity and only gets QuantityInNomenclature. A missing article is
                  // added with both quantities set to the nomenclature quantity. Example:
                  // nomenclature {7: 3, 9: 2} and a kit holding article 7 at quantity 1 gives 7 at
                  // current 1 / nomenclature 3, and a new 9 at 2 / 2.
                  var articleInKit = ItemToEdit.ArticlesInKit?.FirstOrDefault(o => o.Article != null && o.Article.Id == nomenclatureArticle.Article.Id);
                  if (articleInKit == null)
                  {
                    articleInKit = new BArticleInKitToEdit
                    {
                      Article = nomenclatureArticle.Article != null ? new ArticleInKitToList(nomenclatureArticle.Article) : null,
                      KitId = ItemToEdit.Id,
                      CurrentQuantityInKit = nomenclatureArticle.Quantity
                    };
                    ItemToEdit.ArticlesInKit?.Add(articleInKit);
                  }
                  articleInKit.QuantityInNomenclature = nomenclatureArticle.Quantity;
                }
              }
            }
          }
        }
      }

      // Runs even when the dialog is cancelled, which is harmless because it only re-reads whether
      // a nomenclature is set.
      RemoveNomenclatureCommand?.NotifyCanExecuteChanged();
    }

    public RelayCommand RemoveNomenclatureCommand
    {
      get
      {
        return removeNomenclatureCommand ??= new RelayCommand(RemoveNomenclature, CanRemoveNomenclature);
      }
    }

    private Boolean CanRemoveNomenclature()
    {
      return ItemToEdit != null && ItemToEdit.Nomenclature != null;
    }

    public void RemoveNomenclature()
    {
      if (ItemToEdit != null && ItemToEdit.Nomenclature != null)
      {
        // The articles stay in the kit, but with a null QuantityInNomenclature they are skipped by
        // ArticleInitialProvisioning.
        ItemToEdit.Nomenclature = null;
        ItemToEdit.ArticlesInKit?.ForEach(o =>
        {
          o.QuantityInNomenclature = null;
        });
      }
    }
    #endregion

    #region Select article command
    [RelayCommand]
    public async Task SelectArticle()
    {
      if (ItemToEdit != null)
      {
        // An entry without an article maps to -1, and the > 0 filter drops it, so only real
        // article ids are handed to the selection view model.
        var currentArticleIds = ItemToEdit.ArticlesInKit?.Select(o => o.Article?.Id ?? -1);
        var selectedItems = currentArticleIds?.Where(i => i > 0);

        var result = await ShowAsDialogAsync<ArticleSelectView>(new ArticleSelectViewModel(selectedItems, selectedKitId: null, forcedSelectedKitId: null, checkAvailableQuantity: false, showSelectedKit: false));
        if (result != null)
        {
          var results = result as List<object>;
          if (results != null)
          {
            // Each selected article becomes a new entry with quantity 1. No check is made here
            // against articles already in the kit.
            var newArticles = results.OfType<ArticleToListBase>().ToList();
            AddArticlesInKit(newArticles);
          }
        }
      }  
    }

    /// <summary>
    /// Opens the article creation window and adds the created article to the kit.
    /// </summary>
    [RelayCommand]
    public async Task AddArticle()
    {
      if (ItemToEdit != null)
      {
        var vm = new ArticleEditViewModel(null, false);
        // The callback reads the id from the creation view model's ItemToEdit; a null id adds
        // nothing.
        await ShowAsWindowAsync<ArticleEditView>(vm, null, async () =>
        {
          await SelectNewArticleAsync(vm.ItemToEdit?.Id);
        });
      }
    }

    /// <summary>
    /// Searches the article with the given id and adds it to the kit.
    /// </summary>
    private async Task SelectNewArticleAsync(Int32? articleId)
    {
      if (articleId != null)
      {
        // Searches by that single id with no other filters and empty pagination. Only exactly one
        // hit is added; zero or several leave the kit unchanged.
        var searchResponse = await _serviceManager.ArticleSearchAsync(null, null, new[] { articleId.Value }, null, null, null, false, PaginationRequest.Empty);
        if (searchResponse != null && searchResponse.Items != null && searchResponse.Items.Count() == 1)
        {
          var newArticles = new List<ArticleToListBase> { searchResponse.Items.First() };
          AddArticlesInKit(newArticles);
        }
      }
    }

    /// <summary>
    /// Adds <see cref="BArticleInKitToEdit"/> to the list for each <see cref="ArticleToListBase"/> in the <paramref name="newArticles"/> list.
    /// </summary>
    /// <param name="newArticles"></param>
    private void AddArticlesInKit(List<ArticleToListBase> newArticles)
    {
      // Creates the list on demand so AddRange has a target. Each new entry starts at quantity 1
      // and copies the kit's Id, which is null for a new or duplicated kit.
      if (ItemToEdit != null && ItemToEdit.ArticlesInKit == null)
      {
        ItemToEdit.ArticlesInKit = new ObservableCollection<BArticleInKitToEdit>();
      }
      ItemToEdit?.ArticlesInKit?.AddRange(newArticles.Select(a => new BArticleInKitToEdit
      {
        Article = new ArticleInKitToList(a),
        KitId = ItemToEdit.Id,
        CurrentQuantityInKit = 1
      }));
    }
    #endregion

    #region Remove article
    public RelayCommand<BArticleInKitToEdit> RemoveArticleCommand
    {
      get
      {
        return removeArticleCommand ??= new RelayCommand<BArticleInKitToEdit>(RemoveArticle, CanRemoveArticle);
      }
    }

    /// <summary>
    /// Always enabled; RemoveArticle itself ignores a null argument and an entry that is not in the
    /// list.
    /// </summary>
    private Boolean CanRemoveArticle(BArticleInKitToEdit? article)
    {
      return true;
    }

    public void RemoveArticle(BArticleInKitToEdit? article)
    {
      if (ItemToEdit != null && article != null && ItemToEdit.ArticlesInKit != null && ItemToEdit.ArticlesInKit.Contains(article))
      {
        ItemToEdit.ArticlesInKit.Remove(article);
      }
    }
    #endregion

    #region Move article to top
    public RelayCommand MoveArticleToTopCommand
    {
      get
      {
        return moveArticleToTopCommand ??= new RelayCommand(MoveArticleToTop, CanMoveArticleToTop);
      }
    }

    private Boolean CanMoveArticleToTop()
    {
      // Exactly one selected row is required; with no selection or several, this command and the
      // other move commands are disabled.
      return SelectedArticles != null && SelectedArticles.Count == 1;
    }

    public void MoveArticleToTop()
    {
      if (SelectedArticles != null && SelectedArticles.Count == 1 && ItemToEdit != null && ItemToEdit.ArticlesInKit != null)
      {
        var article = SelectedArticles.First();
        // IndexOf returns -1 when the selected row is not in the list, and the index > 0 test
        // skips that case as well as a row already at the top.
        var index = ItemToEdit.ArticlesInKit.IndexOf(article);
        if (index > 0)
        {
          ItemToEdit.ArticlesInKit.Move(index, 0);
        }
      }
    }
    #endregion

    #region Move article to bottom
    public RelayCommand MoveArticleToBottomCommand
    {
      get
      {
        return moveArticleToBottomCommand ??= new RelayCommand(MoveArticleToBottom, CanMoveArticleToBottom);
      }
    }

    private Boolean CanMoveArticleToBottom()
    {
      return SelectedArticles != null && SelectedArticles.Count == 1;
    }

    public void MoveArticleToBottom()
    {
      if (SelectedArticles != null && SelectedArticles.Count == 1 && ItemToEdit != null && ItemToEdit.ArticlesInKit != null)
      {
        var article = SelectedArticles.First();
        var index = ItemToEdit.ArticlesInKit.IndexOf(article);
        // Move sends the row to the last slot and shifts the rows after it up by one, e.g. index 1
        // of 4 goes to 3, and rows 2 and 3 become 1 and 2.
        if (index < ItemToEdit.ArticlesInKit.Count - 1)
        {
          ItemToEdit.ArticlesInKit.Move(index, ItemToEdit.ArticlesInKit.Count - 1);
        }
      }
    }
    #endregion

    #region Move article up
    public RelayCommand MoveArticleUpCommand
    {
      get
      {
        return moveArticleUpCommand ??= new RelayCommand(MoveArticleUp, CanMoveArticleUp);
      }
    }

    private Boolean CanMoveArticleUp()
    {
      return SelectedArticles != null && SelectedArticles.Count == 1;
    }

    public void MoveArticleUp()
    {
      if (SelectedArticles != null && SelectedArticles.Count == 1 && ItemToEdit != null && ItemToEdit.ArticlesInKit != null)
      {
        var article = SelectedArticles.First();
        var index = ItemToEdit.ArticlesInKit.IndexOf(article);
        if (index > 0)
        {
          // Swaps the row with its upper neighbour, e.g. index 2 moves to 1 and the former row 1
          // becomes row 2.
          ItemToEdit.ArticlesInKit.Move(index, index - 1);
        }
      }
    }
    #endregion

    #region Move article down
    public RelayCommand MoveArticleDownCommand
    {
      get
      {
        return moveArticleDownCommand ??= new RelayCommand(MoveArticleDown, CanMoveArticleDown);
      }
    }

    private Boolean CanMoveArticleDown()
    {
      return SelectedArticles != null && SelectedArticles.Count == 1;
    }

    public void MoveArticleDown()
    {
      if (SelectedArticles != null && SelectedArticles.Count == 1 && ItemToEdit != null && ItemToEdit.ArticlesInKit != null)
      {
        var article = SelectedArticles.First();
        var index = ItemToEdit.ArticlesInKit.IndexOf(article);
        // The row at index Count - 1 is already last, so it is not moved.
        if (index < ItemToEdit.ArticlesInKit.Count - 1)
        {
          ItemToEdit.ArticlesInKit.Move(index, index + 1);
        }
      }
    }
    #endregion

    #region Article initial provisioning
    [RelayCommand]
    public async Task ArticleInitialProvisioning()
    {
      if (ItemToEdit != null && ItemToEdit.ArticlesInKit != null)
      {
        var articleInKitsToProvisioning = new List<BMovementArticleToEdit>();
        foreach (var articleInKit in ItemToEdit.ArticlesInKit)
        {
          // An entry needs provisioning when it has a nomenclature quantity and its current
          // quantity is null or lower. The movement quantity is the shortfall, with null counted
          // as 0: nomenclature 5 and current 2 gives 3; current null gives 5; current 5 or more is
          // skipped.
          if (articleInKit.QuantityInNomenclature != null && 
            (articleInKit.CurrentQuantityInKit == null ||
            articleInKit.CurrentQuantityInKit < articleInKit.QuantityInNomenclature))
          {
            if (articleInKit.Article != null)
            {
              var movementArticle = new BMovementArticleToEdit(articleInKit.Article, ItemToEdit.ToKitToList()) { Quantity = articleInKit.QuantityInNomenclature - (articleInKit.CurrentQuantityInKit ?? 0) };
              articleInKitsToProvisioning.Add(movementArticle);
            }
          }
        }
        if (articleInKitsToProvisioning.Any())
        {
          // The movement is pre-filled with the current time, type VSE, the shortfall lines and an
          // empty kit list, and the kit is passed in its list form.
          var viewModel = new MovementEditViewModel(ItemToEdit.ToKitToList())
          {
            ItemToEdit = new BMovementToEdit()
            {
              MovementDate = DateTime.Now,
              MovementType = MovementType.VSE,
              MovementsArticles = new ObservableCollection<BMovementArticleToEdit>(articleInKitsToProvisioning),
              MovementsKits = new ObservableCollection<BMovementKitToEdit>()
            }
          };
          // After the window call returns, the kit is fetched again by Id, and only ArticlesInKit
          // is replaced with the server's list. The kit's other edited fields stay as they are.
          await ShowAsWindowAsync<MovementEditView>(viewModel);
          // After Réapprovisionnement du Kit, we need to refresh the UI to update totalValue of articleInKit
          var getKitEdit = await _serviceManager.KitGetForEditAsync(ItemToEdit.Id);
          if (getKitEdit != null && getKitEdit.ArticlesInKit != null)
          {
            ItemToEdit.ArticlesInKit = getKitEdit.ArticlesInKit;
          }
        }
      }
    }
    #endregion
  }


}
