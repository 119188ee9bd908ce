/*
 * Editor for one manifestation type, either an existing one identified by its Id or a new one. A
 * refresh fetches an existing type from the service and replaces the edited item. A new type is
 * left as it is. A save sends the item to the service, or returns null when there is no item.
 */
using System.Windows.Media;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal class ManifestationTypeEditViewModel : FormViewModelBase<BManifestationTypeToEdit>
    {
        #region Properties

        public override Geometry? ViewGeometry => FindGeometry("AlphaABox");
        /// <summary>
        /// The title and subtitle switch on whether the item has an Id; an existing type shows its
        /// label, or an empty string when the label is null.
        /// </summary>
        public override string ViewTitle => ItemToEdit?.Id == null ? "Nouveau type de manifestation" : "Modification d'un type de manifestation";
        public override string ViewSubtitle => ItemToEdit?.Id == null ? "Création" : ItemToEdit?.Intitule ?? "";

        #endregion Properties

        #region ctor

        public ManifestationTypeEditViewModel(int? manifestationTypeId = null)
        {
            // An item holding only the Id; the remaining fields come from the refresh.
            ItemToEdit = new()
            {
                Id = manifestationTypeId,
            };
        }

        /// <summary>
        /// Computed from the item, so it reports true when there is no item and needs a manual
        /// change notification whenever ItemToEdit is replaced.
        /// </summary>
        public bool IsItemToEditActive => ItemToEdit?.IsActive ?? true;
        #endregion ctor

        #region Action method(s)

        protected override async Task<object?> RefreshCoreAsync()
        {
            if (ItemToEdit != null)
            {
                if (ItemToEdit.Id != null)
                {
                    var newItemToEdit = await _serviceManager.ManifestationTypeGetForEditAsync(ItemToEdit.Id);
                    if (newItemToEdit != null)
                    {
                        ItemToEdit = newItemToEdit;
                        // Raised by hand because replacing ItemToEdit does not on its own notify
                        // this derived property.
                        OnPropertyChanged(nameof(IsItemToEditActive));
                    }
                }
            }
            return null;
        }

        protected override async Task<BaseSaveResponse?> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                return await _serviceManager.ManifestationTypeSaveAsync(ItemToEdit);
            }
            // Returns null rather than an empty response when there is nothing to save.
            return null;
        }
        #endregion Action method(s)
    }
}
