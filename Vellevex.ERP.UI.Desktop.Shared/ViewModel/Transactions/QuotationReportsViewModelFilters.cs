/*
 * Filter state adding an optional begin and end date and a list of staff ids to the base filters.
 */
using Nito.AsyncEx;
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions
{
    public class QuotationReportsViewModelFilters : BaseFiltersModel
    {
        public DateTime? Filter_DateBegin { get; set; }
        public DateTime? Filter_DateEnd { get; set; }
        public List<int> SelectedStaffs { get; set; } 

        public QuotationReportsViewModelFilters() : base()
        {
            // Created empty here so the list is not null right after construction, though the
            // public setter can still replace it.
            SelectedStaffs = new List<int>();
        }
    }
}
