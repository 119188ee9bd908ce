/*
 * Editor for one kilometer rate, either an existing rate identified by its Id or a new one.
 * Loading the view calls RefreshCoreAsync directly. For an existing rate, the refresh fetches it
 * from the service and replaces the edited item. For a new rate, it sets the start date to today.
 * A save sends the item to the service, or returns null when there is no item.
 */
using System.Windows.Media;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal class KilometerRateEditViewModel : FormViewModelBase<BKilometerRateToEdit>
    {
        #region Properties

        public override Geometry? ViewGeometry => FindGeometry("GeometryForKilometerRates");
        public override string ViewTitle => "Pondération kilométrique";
        /// <summary>
        /// The subtitle shows "Nouvelle valeur" when the item has no Id, otherwise the start date
        /// in short date format.
        /// </summary>
        public override string ViewSubtitle => ItemToEdit?.Id == null ? "Nouvelle valeur" : $"Modification de la pondération depuis le {ItemToEdit?.StartDate:d}";

        #endregion Properties

        #region ctor

        public KilometerRateEditViewModel(int? kilometerRateId = null)
        {
            // An item holding only the Id; the fields are filled by the refresh on load.
            ItemToEdit = new()
            {
                Id = kilometerRateId,
            };
        }

        /// <summary>
        /// Nouvelle valeur à la date indiquée.
        /// </summary>
        /// <param name="defaultStartDate"></param>
        public KilometerRateEditViewModel(DateTime defaultStartDate) : this()
        {
            // The chained constructor has already built an item with a null Id, and this line
            // replaces it with one that holds only the start date.
            ItemToEdit = new()
            {
                StartDate = defaultStartDate
            };
        }
        #endregion ctor

        #region Action method(s)

        protected override async Task<object?> RefreshCoreAsync()
        {
            if (ItemToEdit != null)
            {
                // With an Id, a null result from the service keeps the current item unchanged.
                if (ItemToEdit.Id != null)
                {
                    var newItemToEdit = await _serviceManager.KilometerRateGetForEditAsync(ItemToEdit.Id);
                    if (newItemToEdit != null)
                    {
                        ItemToEdit = newItemToEdit;
                    }
                }
                else
                {
                    // A new rate gets today's date on every refresh, so a date passed to the
                    // constructor is replaced once the view loads.
                    ItemToEdit.StartDate = DateTime.Today;
                }
            }
            return null;
        }

        protected override async Task OnLoadedAsync()
        {
            await RefreshCoreAsync();
        }

        protected override async Task<BaseSaveResponse?> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                return await _serviceManager.KilometerRateSaveAsync(ItemToEdit);
            }
            // Returns null rather than an empty response when there is nothing to save.
            return null;
        }
        #endregion Action method(s)
    }
}
