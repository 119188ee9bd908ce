/*
 * Holds one editable hourly cost for a staff profile. Each backing field has no underscore and is
 * written through the inherited SetProperty, so bound views are notified whenever a value changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BStaffProfileCostToEdit : BObjectWithId
    {
        private int? staffProfileId;
        public int? StaffProfileId
        {
            get => staffProfileId;
            set => SetProperty(ref staffProfileId, value);
        }

        private string staffProfileName;
        public string StaffProfileName
        {
            get => staffProfileName;
            set => SetProperty(ref staffProfileName, value);
        }

        /// <summary>
        /// HourCost and StartDate are nullable, so an unfilled form keeps null rather than 0 or a
        /// default date.
        /// </summary>
        private decimal? hourCost;
        public decimal? HourCost
        {
            get => hourCost;
            set => SetProperty(ref hourCost, value);
        }

        private DateTime? startDate;
        public DateTime? StartDate
        {
            get => startDate;
            set => SetProperty(ref startDate, value);
        }
    }
}
