/*
 * Lays out a staff plan over a date range as a grid of days. BuildDays splits the range into days,
 * and each day gets the events that BPlanGeneral_Summary.GetEvenements picks for its date. Each
 * day is then added once to DaysSummary and once per staff member to DaysForStaff. Each staff cell
 * carries that member's assignments for the date. DaysForStaff is ordered by day first, then in
 * the order of the staffs list.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BPlanStaff : ObservableObject
{
    [ObservableProperty]
    private List<BPlanStaff_StaffDay> daysForStaff;

    [ObservableProperty]
    private List<BPlanStaff_Day> daysSummary;

    public List<StaffToList> Staffs { get; set; }

    public BPlanStaff(
        DateTime dateStart,
        DateTime dateEnd,
        List<StaffToList> staffs,
        List<QuotationStaffPlanToList> affectations,
        List<EvenementToList> evenements,
        string defaultColorForPlan = "#D3D3D3"
    )
    {
        Staffs = staffs;

        var days = BuildDays(dateStart, dateEnd);

        DaysForStaff = new();
        DaysSummary = new();

        foreach (var day in days)
        {
            var datePlan = day.DatePlan;

            // Both values are reset for each day, so whatever GetEvenements records in them by ref
            // does not carry over into the next day.
            List<BPlanGeneral_Summary.QuotationPositionIndex> QuotationPositionList = new();
            var sectionPosition = 0;

            var currentEvenements = BPlanGeneral_Summary.GetEvenements<EvenementToList>(
                datePlan,
                evenements
            , defaultColorForPlan
            , ref QuotationPositionList
            , ref sectionPosition
            );
            day.Evenements = new ObservableCollection<BPlanGeneral_Evenement>(currentEvenements);
            DaysSummary.Add(day);

            var index = 0;

            foreach (var staffItem in staffs)
            {
                // If affectations is null, this yields null. The date is compared exactly, time
                // included. Assignments with no Staff are skipped.
                var affectationItemList = affectations
                                    ?.Where(o => o.PlanDate == datePlan && o.Staff is not null && o.Staff.Id == staffItem.Id)
                                    ?.ToList()
                                    ;

                var dayOfPlan = new BPlanStaff_StaffDay(
                    datePlan
                    , staffItem
                    , index
                    , day.WeekIndex
                    , day.WeekNumber
                    , day.IsWeekEnd
                    , day.DayIndex
                    , affectationItemList
                    );

                // Each cell gets its own collection over the same event objects, so adding to or
                // removing from one cell's list leaves the other cells and the summary day
                // untouched.
                dayOfPlan.Evenements = new ObservableCollection<BPlanGeneral_Evenement>(currentEvenements);
                DaysForStaff.Add(dayOfPlan);

                // The index is the member's position in staffs and starts again at 0 for every
                // day.
                index++;
            }
        }
    }

    private static List<BPlanStaff_Day> BuildDays(DateTime startOfPeriod, DateTime endOfPeriod)
    {
        var list = new List<BPlanStaff_Day>();

        // The time of day affects the count. For example, 1 Jan 08:00 to 3 Jan 00:00 gives
        // TotalDays 1.67, which truncates to 1, plus 1, so 2 days. An end on or before the start
        // date gives a single day.
        var numberOfDaysToAdd = endOfPeriod.Date > startOfPeriod.Date
            ? (int)(endOfPeriod - startOfPeriod).TotalDays + 1
            : 1;

        var weekIndex = -1;
        var weekNumber = -1;
        var dateStart = startOfPeriod;

        for (var i = 0; i < numberOfDaysToAdd; i++)
        {
            // Weeks are counted in blocks of seven days from the start, not at calendar week
            // boundaries. Each block takes the ISO week number of its first day.
            if (i % 7 == 0)
            {
                weekIndex++;
                weekNumber = dateStart.AddDays(i).GetAbsoluteIso8601WeekOfYear();
            }

            var datePlan = dateStart.AddDays(i);
            var isWeekEnd = datePlan.DayOfWeek == DayOfWeek.Saturday || datePlan.DayOfWeek == DayOfWeek.Sunday;

            // The last argument is the day's whole-day offset from the start, so the first day is
            // 0.
            list.Add(new BPlanStaff_Day(
                datePlan, weekIndex, weekNumber, isWeekEnd, (int)(datePlan - startOfPeriod).TotalDays
            ));
        }

        return list;
    }
}
