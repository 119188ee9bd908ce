/*
 * Filter state for a planning view: a selected date, seven state flags that all start false, and
 * four display-mode flags.
 */
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions
{
    public class PlanArticleViewModelFilters : BaseFiltersModel
    {
        /// <summary>
        /// DateTime.Today is read when each instance is created, so the default is that day's local
        /// date at midnight.
        /// </summary>
        public DateTime Filter_SelectedDate { get; set; } = DateTime.Today;

        public bool IsStateComposing { get; set; } = false;
        public bool IsStateSent { get; set; } = false;
        public bool IsStateAccepted { get; set; } = false;
        public bool IsStateInvoiced { get; set; } = false;
        public bool IsStateTerminated { get; set; } = false;
        public bool IsStateRefused { get; set; } = false;
        public bool IsStateCancelled { get; set; } = false;

        /// <summary>
        /// Nothing here keeps the display modes exclusive; the defaults leave only month mode set.
        /// </summary>
        public bool IsMonthDisplayMode { get; set; } = true;
        public bool IsWeekDisplayMode { get; set; } = false;
        public bool IsWorkWeekDisplayMode { get; set; } = false;
        public bool IsDayDisplayMode { get; set; } = false;
    }
}
