/*
 * Container that holds several quotation staff plans under one id as a single observable, bindable
 * list.
 */
using System.Collections.ObjectModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BQuotationStaffPlansToEdit : BObjectWithId
    {
        public ObservableCollection<BQuotationStaffPlanToEdit> Items { get; set; } = new ObservableCollection<BQuotationStaffPlanToEdit>();
    }
}
