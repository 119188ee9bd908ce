/*
 * Edits one lunch cost entry, loading it by id when one is given and saving it back through the
 * service manager.
 */
using CommunityToolkit.Mvvm.Input;
using System;
using System.Threading.Tasks;
using System.Windows.Media;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Managers;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    class LunchCostEditViewModel : FormViewModelBase<BLunchCostToEdit>
    {
        public override Geometry ViewGeometry => FindGeometry("Food");
        public override string ViewTitle => "Panier repas";
        /// <summary>
        /// A null Id marks a new entry; otherwise the subtitle shows the start date in short date
        /// format.
        /// </summary>
        public override string ViewSubtitle => ItemToEdit?.Id == null ? "Nouveau coût" : $"Modification du coût depuis le {ItemToEdit.StartDate:d}";

        public LunchCostEditViewModel(int? lunchCostId = null) : base()
        {
            ItemToEdit = new BLunchCostToEdit() { Id = lunchCostId };
        }
        /// <summary>
        /// Chains to the parameterless constructor first, then replaces that item with one carrying
        /// only the start date.
        /// </summary>
        public LunchCostEditViewModel(DateTime defaultStartDate) : this()
        {
            ItemToEdit = new BLunchCostToEdit() { StartDate = defaultStartDate };
        }

        protected override async Task<object> RefreshCoreAsync()
        {
            if (ItemToEdit != null)
            {
                if (ItemToEdit.Id.HasValue)
                {
                    var itemToEdit = await _serviceManager.LunchCostGetForEditAsync(ItemToEdit.Id);
                    // If the lookup returns null, the placeholder holding only the id is kept.
                    if(itemToEdit != null)
                        ItemToEdit = itemToEdit;
                }
                else
                {
                    // A new entry's start date is set to today here, replacing any value given to
                    // the constructor.
                    ItemToEdit.StartDate = DateTime.Today;
                }
            }
            return null;
        }

        protected override async Task OnLoadedAsync()
        {
            await RefreshCoreAsync();
        }
        protected override async Task<BaseSaveResponse> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                return await _serviceManager.LunchCostSaveAsync(ItemToEdit);
            }
            // Null is returned when there is no item to save.
            return null;
        }
    }
}
