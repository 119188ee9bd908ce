/*
 * Drives the article list screen. On load it runs the refresh command, whose core reloads the
 * category filter; each search then sends the text filter, the active flag, the ids of ticked
 * categories and the pagination to the service manager. Ticking or unticking a category calls the
 * base class's OnFilterChanged. Add, edit and duplicate open the article editor in a window, Move
 * opens a movement editor prefilled with the selected articles, and bar code printing opens a PDF
 * for the selection. Each selection change re-checks whether Move and Duplicate can run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.Model.Tools;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class ArticlesViewModel : ListViewModelBase<ArticleSearchToList>
    {
        #region Filters
        /// <summary>
        /// Null until the first refresh, then replaced by a new collection on every refresh.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<BArticleCategoryToSelect>? categories = null;
        #endregion Filters

        /// <summary>
        /// Set on the first read of MoveCommand or DuplicateCommand and reused after that.
        /// </summary>
        private AsyncRelayCommand? moveCommand;
        private AsyncRelayCommand? duplicateCommand;

        #region Common

        public override string ViewTitle => "Articles";

        public override Geometry ViewGeometry => FindGeometry("AlphaABox");

        public override IReadOnlyList<SortMemberValue> SortMembers => [new SortMemberValue("Code", nameof(ArticleSearchToList.Code))];

        protected override async Task OnLoadedAsync()
        {
            await RefreshCommand.ExecuteAsync(null);
        }

        protected override async Task AddAsync()
        {
            // Passes no id, unlike EditAsync, which passes the chosen article's id.
            var viewModel = new ArticleEditViewModel(null);
            await this.ShowAsWindowAsync<ArticleEditView>(viewModel);
        }

        protected override async Task DeleteAsync(ArticleSearchToList? obj)
        {
            // Without a parameter the current selection is used, and inactive articles are ignored
            // before the confirmation and the delete call.
            obj ??= SelectedItem;
            if (obj is null || !obj.IsActive) return;
            await ConfirmDeletionAndActAsync("l'article " + obj.Name, async () => await _serviceManager.ArticleDeleteAsync(obj.Id));
        }

        protected override async Task EditAsync(ArticleSearchToList? obj)
        {
            obj ??= SelectedItem;
            if (obj is null) return;
            var viewModel = new ArticleEditViewModel(obj.Id);
            await this.ShowAsWindowAsync<ArticleEditView>(viewModel);
        }

        #endregion Common

        #region Refresh

        protected override async Task<object?> RefreshCoreAsync()
        {
            await RefreshArticleCategoriesAsync();
            // There is no result to hand to the base class, so null is wrapped in a completed
            // task.
            return await Task.FromResult<object?>(null);
        }

        private async Task RefreshArticleCategoriesAsync()
        {
            var response = await _serviceManager.ArticleCategoriesSearchAsync(null, true, PaginationRequest.Empty);
            if (response is not null && response.Items is not null)
            {
                Categories = new ObservableCollection<BArticleCategoryToSelect>(response.Items.Select(o => new BArticleCategoryToSelect(o)));
            }
            else
            {
                // A null response or item list still leaves an empty collection, so after any
                // refresh SearchCoreAsync sends an empty id array rather than null.
                Categories = new ObservableCollection<BArticleCategoryToSelect>();
            }
            foreach (var category in Categories)
            {
                // Removing the handler first means a category object is never subscribed twice,
                // even if this method meets the same object again.
                category.PropertyChanged -= ArticleCategory_PropertyChanged;
                category.PropertyChanged += ArticleCategory_PropertyChanged;
            }
        }

        private void ArticleCategory_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnFilterChanged();
        }

        #endregion Refresh

        #region Search Nested

        public override async Task<BaseSearchResponse<ArticleSearchToList>> SearchCoreAsync()
        {
            // Null only before the first refresh. With no category ticked, the array is empty.
            var articleCategoryIds = Categories?.Where(o => o.IsSelected).Select(o => o.Id).ToArray();
            return await _serviceManager.ArticleSearchAsync(Filter, FilterIsActive, null, articleCategoryIds, null, null, false, GetPaginationRequest());
        }

        #endregion Search Nested

        #region SelectionChanged

        protected override void OnSelectionChanged()
        {
            // Move needs at least one selected article and Duplicate exactly one, so both must be
            // re-checked on every selection change.
            MoveCommand.NotifyCanExecuteChanged();
            DuplicateCommand.NotifyCanExecuteChanged();
        }

        #endregion SelectionChanged

        #region Move

        public AsyncRelayCommand MoveCommand => moveCommand ?? (moveCommand = new AsyncRelayCommand(MoveAsync, CanMove));

        private bool CanMove()
        {
            // n is int? and is null when SelectedItems is null. The lifted comparison null > 0 is
            // false, so an empty or missing selection disables Move.
            var n = SelectedItems?.OfType<ArticleSearchToList>().Count();
            return n > 0;
        }

        private async Task MoveAsync()
        {
            var movementsForArticles = new List<BMovementArticleToEdit>();
            // Each selected article becomes one movement line. Kits start empty, and the date is
            // the current local time.
            SelectedItems?.OfType<ArticleSearchToList>().ForEach(o => movementsForArticles.Add(new BMovementArticleToEdit(o)));
            var viewModel = new MovementEditViewModel()
            {
                ItemToEdit = new BMovementToEdit()
                {
                    MovementDate = DateTime.Now,
                    MovementsArticles = new ObservableCollection<BMovementArticleToEdit>(movementsForArticles),
                    MovementsKits = new ObservableCollection<BMovementKitToEdit>(),
                }
            };
            await this.ShowAsWindowAsync<MovementEditView>(viewModel);
        }

        #endregion Move

        #region Duplicate

        public AsyncRelayCommand DuplicateCommand => duplicateCommand ?? (duplicateCommand = new AsyncRelayCommand(DuplicateAsync, CanDuplicate));

        private bool CanDuplicate()
        {
            var n = SelectedItems?.OfType<ArticleSearchToList>().Count();
            // Two selected articles give n == 2, so Duplicate stays disabled. Null also gives
            // false.
            return n == 1;
        }

        private async Task DuplicateAsync()
        {
            // CanDuplicate counts SelectedItems, but the id comes from SelectedItem, so this guard
            // covers a null SelectedItem.
            if (SelectedItem is null) return;
            var viewModel = new ArticleEditViewModel(SelectedItem.Id, true);
            await this.ShowAsWindowAsync<ArticleEditView>(viewModel);
        }

        #endregion Duplicate


        #region PrintBarCode
        /// <summary>
        /// The toolkit generates PrintBarCodeCommand from this method.
        /// </summary>
        [RelayCommand]
        private async Task PrintBarCodeAsync()
        {
            // An empty selection gives an empty array that is still sent. Only a null
            // SelectedItems skips the service call.
            var articleIds = SelectedItems?.OfType<ArticleSearchToList>().Select(o => o.Id).ToArray();
            if (articleIds is not null)
            {
                var response = await _serviceManager.BarCodePrintAsync(articleIds);
                if (response is not null && response.ReportData != null)
                {
                    // The timestamp runs from a two-digit year down to the second, so repeated
                    // prints get distinct names unless they happen within the same second.
                    CommonFileTools.OpenByteArrayAsPdfFile("Vellevex-QRCodes-" + $"{DateTime.Now:yy-MM-dd-HHmmss}", response.ReportData);
                }
            }
        }
        #endregion PrintBarCode
    }
}
