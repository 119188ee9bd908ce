/*
 * Filter state adding a start and end date to the base filters; either may be null.
 */
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions
{
    public class ExportsViewModelFilters : BaseFiltersModel
    {
        public DateTime? Filter_DateStart;

        public DateTime? Filter_DateEnd { get; set; }
    }
}
