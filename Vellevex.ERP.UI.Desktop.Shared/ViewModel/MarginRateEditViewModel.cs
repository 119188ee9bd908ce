/*
 * Editor for one margin rate, either an existing rate identified by its Id or a new one. Loading
 * the view calls RefreshCoreAsync directly. For an existing rate, the refresh fetches it from the
 * service and replaces the edited item. For a new rate, it sets the start date to today. A save
 * sends the item to the service, or returns null when there is no item.
 */
using System.Windows.Media;
using System;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal class MarginRateEditViewModel : FormViewModelBase<BMarginRateToEdit>
    {
        #region Properties

        public override Geometry? ViewGeometry => FindGeometry("Margin");
        public override string ViewTitle => "Taux de marge";
        /// <summary>
        /// The subtitle shows "Nouveau taux" when the item has no Id, otherwise the start date in
        /// short date format.
        /// </summary>
        public override string ViewSubtitle => ItemToEdit?.Id == null ? "Nouveau taux" : $"Modification du taux depuis le {ItemToEdit?.StartDate:d}";

        #endregion Properties

        #region ctor

        public MarginRateEditViewModel(int? marginRateId = null)
        {
            // An item holding only the Id; the fields come from the refresh on load.
            ItemToEdit = new()
            {
                Id = marginRateId,
            };
        }

        /// <summary>
        /// Nouveau taux à la date indiquée.
        /// </summary>
        /// <param name="defaultStartDate"></param>
        public MarginRateEditViewModel(DateTime defaultStartDate) : this()
        {
            // Replaces the Id-only item built by the chained constructor with one that holds only
            // the start date.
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
                    var newItemToEdit = await _serviceManager.MarginRateGetForEditAsync(ItemToEdit.Id);
                    if (newItemToEdit != null)
                    {
                        ItemToEdit = newItemToEdit;
                    }
                }
                else
                {
                    // A new rate gets today's date on every refresh, so a date given to the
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
                return await _serviceManager.MarginRateSaveAsync(ItemToEdit);
            }
            // Returns null rather than an empty response when there is nothing to save.
            return null;
        }
        #endregion Action method(s)
    }
}
