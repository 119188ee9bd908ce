/*
 * Edits a single article. The constructor sets ItemToEdit to a placeholder that holds only an id.
 * RefreshCoreAsync then fills the category list and, when an id is present, replaces the
 * placeholder with the article loaded for editing. When the form is opened for duplication, the
 * loaded article's id is cleared. After that the title reads as a creation and SaveCoreAsync sends
 * an article with no id to ArticleSaveAsync.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class ArticleEditViewModel : FormViewModelBase<BArticleToEdit>
    {
        /// <summary>
        /// When true, RefreshCoreAsync clears the loaded article's Id, so the copy is edited and
        /// saved without the source's id.
        /// </summary>
        private readonly bool OpenForDuplicate;

        #region Override view title/subtitle
        public override Geometry ViewGeometry => FindGeometry("AlphaABox");
        /// <summary>
        /// The null-Id test also covers duplicates, because their Id is cleared during refresh;
        /// they therefore get the "Nouvel article" title.
        /// </summary>
        public override string ViewTitle => ItemToEdit?.Id == null ? "Nouvel article" : "Modification d'un article";
        public override string ViewSubtitle => ItemToEdit?.Id == null ? "Création" : ItemToEdit?.Name ?? "";
        #endregion

        #region Properties
        /// <summary>
        /// Catégories d'articles actives, proposées pour l'article
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ArticleCategoryToList> categories = new();
        #endregion

        /// <summary>
        /// Nothing is loaded here. Only the id is stored, and a null id means a blank new article
        /// until a save.
        /// </summary>
        public ArticleEditViewModel(int? articleId = null, bool openForDuplicate = false)
        {
            ItemToEdit = new BArticleToEdit { Id = articleId };
            OpenForDuplicate = openForDuplicate;
        }

        #region Refresh / Save
        protected override async Task<object?> RefreshCoreAsync()
        {
            var categoriesResponse = await _serviceManager.ArticleCategoriesSearchAsync(null, true, PaginationRequest.Empty);
            // A null response or a null Items list gives an empty collection, so Categories is
            // never null after a refresh.
            Categories = new ObservableCollection<ArticleCategoryToList>(categoriesResponse?.Items ?? Enumerable.Empty<ArticleCategoryToList>());

            // A new article (null Id) keeps the blank placeholder and makes no load call.
            if (ItemToEdit?.Id != null)
            {
                var articleToRefresh = await _serviceManager.ArticleGetForEditAsync(ItemToEdit.Id);
                // If the service returns null, ItemToEdit stays the placeholder that carries only
                // the requested id.
                if (articleToRefresh != null)
                {
                    if (OpenForDuplicate)
                    {
                        // The Id is cleared before the assignment, so the title, subtitle and save
                        // all see the copy as new from the first notification.
                        articleToRefresh.Id = null;
                    }
                    ItemToEdit = articleToRefresh;
                }
            }

            return null;
        }

        protected override async Task<BaseSaveResponse?> SaveCoreAsync()
        {
            // With no item, no service call is made and null is returned as the save response.
            if (ItemToEdit != null)
            {
                return await _serviceManager.ArticleSaveAsync(ItemToEdit);
            }
            return null;
        }
        #endregion
    }
}
