/*
 * Lists article categories with a single sort option on the label, searching through the service
 * manager with the base's text filter, active flag and pagination request. Add and edit open
 * ArticleCategoryEditViewModel in a window: without an id for a new category, or with the chosen
 * category's id. Delete hands the service call to the base's confirmation helper.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.Extensions;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Shared.Services;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class ArticleCategoriesViewModel : ListViewModelBase<ArticleCategoryToList>
    {
        #region Properties

        public override string ViewTitle
            => "Catégories d'articles";

        public override Geometry ViewGeometry
            => FindGeometry("GeometryForArticleCategory")!;

        /// <summary>
        /// The only sort option pairs the Intitule property name with its display label.
        /// </summary>
        public override IReadOnlyList<SortMemberValue> SortMembers
            => new[] { new SortMemberValue(nameof(ArticleCategoryToList.Intitule), "Intitulé") };

        #endregion Properties

        #region Constructors

        public ArticleCategoriesViewModel()
        {
            // Clears the base's filterShowOnlyActives flag before the first load.
            filterShowOnlyActives = false;
        }

        protected override async Task OnLoadedAsync()
        {
            // Loading the view starts a refresh through the command, so the command's running
            // state covers it.
            await RefreshCommand.ExecuteAsync(null);
        }

        #endregion Constructors

        #region Commands

        protected override async Task AddAsync()
        {
            var viewModel = new ArticleCategoryEditViewModel();
            // shared behaviors will take care of the rest.
            await this.ShowAsWindowAsync<ArticleCategoryEditView>(viewModel);
        }

        protected override async Task DeleteAsync(ArticleCategoryToList? obj)
        {
            // A null argument falls back to the current selection; if neither is set, nothing
            // happens.
            obj = obj ?? base.SelectedItem;
            if (obj != null)
            {
                // The delete call is passed as a callback to ConfirmDeletionAndActAsync along with
                // the label text; obj is known to be non-null inside it.
                await ConfirmDeletionAndActAsync($"la catégorie {obj?.Intitule}", async () =>
                {
                    await _serviceManager.ArticleCategoryDeleteAsync(obj.Id);
                });
            }
        }

        protected override async Task EditAsync(ArticleCategoryToList? obj)
        {
            obj ??= SelectedItem;
            if(obj != null)
            {
                // Only the id is passed; the edit view model fetches the rest when it loads.
                var viewModel = new ArticleCategoryEditViewModel(obj.Id);
                // shared behaviors will take care of the rest.
                await this.ShowAsWindowAsync<ArticleCategoryEditView>(viewModel);
            }
        }

        #endregion

        protected override async Task<object?> RefreshCoreAsync()
        {
            // Returns null without calling the service; the service query lives in
            // SearchCoreAsync.
            return await Task.FromResult((object?)null);
        }

        #region SearchCoreAsync

        public async override Task<BaseSearchResponse<ArticleCategoryToList>> SearchCoreAsync()
        {
            return await _serviceManager.ArticleCategoriesSearchAsync(Filter, FilterIsActive, GetPaginationRequest());
        }

        #endregion SearchCoreAsync

        /// <summary>
        /// Selection changes need no handling beyond the base's.
        /// </summary>
        protected override void OnSelectionChanged()
        {
        }

    }
}
