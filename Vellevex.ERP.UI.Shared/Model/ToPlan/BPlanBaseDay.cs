/*
 * Describes one day cell of a planning view as bindable properties filled once by the constructor.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Shared.Model.ToPlan
{
    public partial class BPlanBaseDay
        : ObservableObject
    {
        [ObservableProperty]
        private DateTime datePlan;

        [ObservableProperty]
        private int dayIndex;

        [ObservableProperty]
        private bool isToday;

        [ObservableProperty]
        private int weekIndex;

        [ObservableProperty]
        private int weekNumber;

        [ObservableProperty]
        private bool isWeekEnd;

        public BPlanBaseDay(
            DateTime               datePlan,
            int                    weekIndex,
            int                    weekNumber,
            bool                   isWeekEnd)
        {
            DatePlan  = datePlan;
            // The index comes from the GetDayIndex extension on the date.
            DayIndex  = datePlan.GetDayIndex();
            WeekIndex = weekIndex;
            WeekNumber = weekNumber;
            // Worked out only at construction, so the flag keeps its value when the date changes
            // while the object lives.
            IsToday    = datePlan.Date == DateTime.Today.Date;
            IsWeekEnd  = isWeekEnd;
        }
    }
}
