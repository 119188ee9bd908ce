/*
 * Observable model of one day in the general planning, holding its date, its week position and its
 * flags. The counts below are derived from whatever Evenements list is assigned after
 * construction.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BPlanGeneral_Day : ObservableObject
    {
        [ObservableProperty] private DateTime datePlan;
        [ObservableProperty] private int maxPlans;
        [ObservableProperty] private int dayIndex;
        [ObservableProperty] private bool isInPeriod;
        [ObservableProperty] private bool isFirstDayOfPeriod;
        [ObservableProperty] private int weekIndex;
        [ObservableProperty] private int weekNumber;        

        public bool IsToday { get; set; }

        public BPlanGeneral_Day(DateTime datePlan, DateTime periodStart, int weekIndex, int weekNumber, bool isFirstDayOfPeriod, bool isInPeriod)
        {
            DatePlan = datePlan;
            DayIndex = datePlan.GetDayIndex();
            IsInPeriod = isInPeriod;
            IsFirstDayOfPeriod = isFirstDayOfPeriod;
            WeekIndex = weekIndex;
            WeekNumber = weekNumber;
            // Set once, by comparing with the current date when the object is built.
            IsToday = datePlan.Date == DateTime.Today.Date;
        }
        public List<BPlanGeneral_Evenement> Evenements { get; set; }
        /// <summary>
        /// Each count is null while Evenements is null, and otherwise counts the events whose flag
        /// is set.
        /// </summary>
        public int? MontagesCount { get => Evenements?.Count(o => o.IsMontage); }
        public int? DemontagesCount { get => Evenements?.Count(o => o.IsDemontage); }
        public int? PreparationsCount { get => Evenements?.Count(o => o.IsPreparation); }
        public int? AlertesCount { get => Evenements?.Count(o => o.HasAlert); }
    }
}
