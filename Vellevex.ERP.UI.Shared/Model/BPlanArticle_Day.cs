/*
 * A day column of the article plan, made by BuildDays, with date, day and week indices, and today
 * and weekend flags.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.UI.Shared;
using Vellevex.ERP.UI.Shared.Model.ToPlan;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BPlanArticle_Day : BPlanBaseDay
    {
        [ObservableProperty]
        private int maxPlans;

        public BPlanArticle_Day(DateTime datePlan, DateTime periodStart, int weekIndex, int weekNumber, bool isWeekEnd) 
            : base(datePlan, weekIndex, weekNumber, isWeekEnd)
        { 
            DatePlan = datePlan;
            // DayIndex comes from the date itself, not from the day's position in Days.
            DayIndex = datePlan.GetDayIndex();
            WeekIndex = weekIndex;
            WeekNumber = weekNumber;
            // This compares with the local date at construction, so it does not change after
            // midnight.
            IsToday = datePlan.Date == DateTime.Today.Date;
            IsWeekEnd = isWeekEnd;
        }
    }
}
