/*
 * Filter state for quotation lists. It holds ranges on sending, validity and ManifDate dates, plus
 * a separate ManifDateEndedBefore bound. It also has seven state flags that all start false.
 */
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions
{
    public class QuotationsViewModelFilters : BaseFiltersModel
    {
        public DateTime? Filter_SendingDateStart;
        public DateTime? Filter_SendingDateEnd { get; set; }

        public DateTime? Filter_ValidDateStart { get; set; }
        public DateTime? Filter_ValidDateEnd { get; set; }

        public DateTime? Filter_ManifDateStart { get; set; }
        public DateTime? Filter_ManifDateEnd { get; set; }
        /// <summary>
        /// A single bound kept apart from the ManifDate start and end pair above.
        /// </summary>
        public DateTime? Filter_ManifDateEndedBefore { get; set; }

        public bool IsStateComposing { get; set; } = false;
        public bool IsStateSent { get; set; } = false;
        public bool IsStateAccepted { get; set; } = false;
        public bool IsStateInvoiced { get; set; } = false;
        public bool IsStateEnded { get; set; } = false;
        public bool IsStateRefused { get; set; } = false;
        public bool IsStateCancelled { get; set; } = false;
    }
}
