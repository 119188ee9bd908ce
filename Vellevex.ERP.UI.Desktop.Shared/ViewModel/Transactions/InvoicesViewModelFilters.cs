/*
 * Filter state adding sending-date and due-date ranges to the base filters, each bound nullable.
 * It also adds four state flags, all of which start false until the user or caller sets them.
 */
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions
{
    public class InvoicesViewModelFilters : BaseFiltersModel
    {
        public DateTime? Filter_SendingDateStart;
        public DateTime? Filter_SendingDateEnd { get; set; }

        public DateTime? Filter_DueDateStart { get; set; }
        public DateTime? Filter_DueDateEnd { get; set; }

        public bool IsStateComposing { get; set; } = false;
        public bool IsStateSent { get; set; } = false;
        public bool IsStateRetardPaiement { get; set; } = false;
        public bool IsStateRegle { get; set; } = false;
    }
}
