/*
 * Backs the form that creates or edits one customer category. The constructor seeds ItemToEdit
 * with only an id. On load, the refresh swaps in the service's copy when the id is set, and saving
 * sends ItemToEdit back through the service. A null id marks a new category, which selects the
 * title and subtitle.
 */
using System.Threading.Tasks;
using System.Windows;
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
    // this viewModel is NOT public to other projects (UWP)
    internal class CustomerCategoryEditViewModel : FormViewModelBase<BCustomerCategoryToEdit>
    {

        #region Properties

        public override Geometry ViewGeometry
            => FindGeometry("GeometryForCustomerCategory")!;

        /// <summary>
        /// For example, constructing without an id shows the new-category title and a creation
        /// subtitle, while passing an id shows the edit title with the category label as subtitle.
        /// </summary>
        public override string ViewTitle
            => ItemToEdit?.Id == null
                    ? "Nouvelle catégorie"
                    : "Modification d'une catégorie";
        public override string ViewSubtitle
            => ItemToEdit?.Id == null
                    ? "Création"
                    : $"{ItemToEdit.Intitule ?? ""}";

        #endregion

        #region Constructor

        /// <summary>
        /// The parameter name is used as a named argument by CustomerCategoriesViewModel, so it
        /// cannot be renamed on its own.
        /// </summary>
        public CustomerCategoryEditViewModel(int? CustomerCategoryId = null)
        {
            ItemToEdit = new() { Id = CustomerCategoryId };
        }

        #endregion Constructor

        /// <summary>
        /// True when there is no item or its active value is missing. It is raised by hand after a
        /// refetch because it derives from ItemToEdit.
        /// </summary>
        public bool IsItemToEditActive => ItemToEdit?.IsActive ?? true;

        #region RefreshCoreAsync

        protected override async Task<object?> RefreshCoreAsync()
        {
            if (ItemToEdit != null)
            {
                if (ItemToEdit.Id.HasValue)
                {
                    var refetchedItemToEdit = await _serviceManager.CustomerCategoryGetForEditAsync(ItemToEdit.Id);
                    // If the service returns null, the id-only placeholder stays as ItemToEdit.
                    if(refetchedItemToEdit != null)
                    {
                        ItemToEdit = refetchedItemToEdit;
                        OnPropertyChanged(nameof(IsItemToEditActive));
                    }
                }
            }

            return null;
        }
        #endregion RefreshCoreAsync

        protected override async Task OnLoadedAsync()
        {
            // Loading the form runs the refresh, which is when an existing category's data
            // arrives.
            await RefreshCommand.ExecuteAsync(null);
        }

        #region SaveCoreAsync

        protected override async Task<BaseSaveResponse?> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                // One call serves both creation and update; the id inside ItemToEdit tells them
                // apart.
                return await _serviceManager.CustomerCategorySaveAsync(ItemToEdit);
            }

            return null;
        }

        #endregion SaveCoreAsync
    }
}
