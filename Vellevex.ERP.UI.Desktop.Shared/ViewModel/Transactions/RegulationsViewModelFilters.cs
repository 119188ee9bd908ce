/*
 * Filter state adding ref-date and ManifDate ranges, each bound nullable, plus an IsAutomatic flag
 * that starts false.
 */
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions
{
    public class RegulationsViewModelFilters : BaseFiltersModel
    {
        public DateTime? Filter_RefDateStart;

        public DateTime? Filter_RefDateEnd { get; set; }

        public DateTime? Filter_ManifDateStart { get; set; }

        public DateTime? Filter_ManifDateEnd { get; set; }

        public bool Filter_IsAutomatic { get; set; }
    }
}
