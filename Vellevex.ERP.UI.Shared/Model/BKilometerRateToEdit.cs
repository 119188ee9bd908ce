/*
 * Editable kilometer rate: a nullable Rate paired with a nullable StartDate, each setter raising
 * change notification through the base class's SetProperty.
 */
using System;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BKilometerRateToEdit : BObjectWithId
    {
        private decimal? _rate;
        public decimal? Rate
        {
            get { return _rate; }
            set { SetProperty(ref _rate, value); }
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get { return _startDate; }
            set { SetProperty(ref _startDate, value); }
        }
    }
}
