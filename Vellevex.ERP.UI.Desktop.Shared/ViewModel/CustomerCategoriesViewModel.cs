/*
 * Lists customer categories with a single sort option on the label, searching through the service
 * manager with the base's text filter, active flag and pagination request. Add and edit open
 * CustomerCategoryEditViewModel in a window: with no id for a new category, or with the chosen
 * category's id. Delete passes the service call to the base's confirmation helper.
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
    public class CustomerCategoriesViewModel : ListViewModelBase<CustomerCategoryToList>
    {
        #region Properties

        public override string ViewTitle
            => "Catégories de clients";

        public override Geometry ViewGeometry
            => FindGeometry("GeometryForCustomerCategory")!;

        /// <summary>
        /// The only sort option pairs the Intitule property name with its display label.
        /// </summary>
        public override IReadOnlyList<SortMemberValue> SortMembers
            => new[] { new SortMemberValue(nameof(CustomerCategoryToList.Intitule), "Intitulé") };

        #endregion Properties

        #region Constructors

        public CustomerCategoriesViewModel()
        {
            // Clears the base's filterShowOnlyActives flag before the first load.
            filterShowOnlyActives = false;
        }

        protected override async Task OnLoadedAsync()
        {
            // Loading the view starts a refresh through the command.
            await RefreshCommand.ExecuteAsync(null);
        }

        #endregion Constructors

        #region Commands

        protected override async Task AddAsync()
        {
            var viewModel = new CustomerCategoryEditViewModel();
            // shared behaviors will take care of the rest.
            await this.ShowAsWindowAsync<CustomerCategoryEditView>(viewModel);
        }

        protected override async Task DeleteAsync(CustomerCategoryToList? obj)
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
                    await _serviceManager.CustomerCategoryDeleteAsync(obj.Id);
                });
            }
        }


        protected override async Task EditAsync(CustomerCategoryToList? obj)
        {
            obj ??= SelectedItem;

            if (obj != null)
            {
                // The named argument must match the constructor's parameter name,
                // CustomerCategoryId, so renaming that parameter breaks this call.
                var viewModel = new CustomerCategoryEditViewModel(
                    CustomerCategoryId: obj.Id);

                await this.ShowAsWindowAsync<CustomerCategoryEditView>(viewModel);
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

        public async override Task<BaseSearchResponse<CustomerCategoryToList>> SearchCoreAsync()
        {
            return await _serviceManager.CustomerCategoriesSearchAsync(Filter, FilterIsActive, GetPaginationRequest());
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
