/*
 * Editable lunch cost: a nullable Cost paired with a nullable StartDate, both setters notifying
 * through the base class's SetProperty.
 */
using System;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BLunchCostToEdit : BObjectWithId
    {
        private decimal? _cost;
        public decimal? Cost
        {
            get { return _cost; }
            set { SetProperty(ref _cost, value); }
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get { return _startDate; }
            set { SetProperty(ref _startDate, value); }
        }
    }
}
