using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BPlanGeneral_Week : ObservableObject
{
    [ObservableProperty]
    private DateTime dateStart;

    [ObservableProperty]
    private DateTime dateEnd;

    [ObservableProperty]
    private int weekNumber;

    [ObservableProperty]
    private int weekIndex;

    [ObservableProperty]
    private string weekNumberDisplay;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="dateStart">The week 's start date.</param>
    /// <param name="weekIndex">The index the week starts at.</param>
    public BPlanGeneral_Week(DateTime dateStart, int weekIndex)
    {
        DateStart = dateStart;
        // DateEnd is the last second of the seven-day span, so a Monday 00:00 start ends Sunday
        // 23:59:59.
        DateEnd = dateStart.AddDays(7).AddSeconds(-1);
        WeekIndex = weekIndex;
        // The number comes from this week's own start date, not from the first week of the list.
        WeekNumber = dateStart.GetAbsoluteIso8601WeekOfYear();
        // Padded to two digits, so week 3 displays as "Semaine 03".
        WeekNumberDisplay = "Semaine " + WeekNumber.ToString("00");
    }


    /// <summary>
    /// Build a list of weeks.
    /// </summary>
    /// <param name="dateStart">Weeks 's start date.</param>
    /// <param name="numberOfOccurrences">The wanted number of weeks we'll have for the plan .</param>
    /// <returns>the week list.</returns>
    public static List<BPlanGeneral_Week> Build(
        DateTime dateStart,
        int numberOfOccurrences = 5
        )
    {
        var weeks = new List<BPlanGeneral_Week>();
        var startWeekNumber = dateStart.GetAbsoluteIso8601WeekOfYear();

        // This yields numberOfOccurrences weeks with indexes 0 to numberOfOccurrences-1. A zero or
        // negative count returns an empty list.
        for (var weekNumber = startWeekNumber; weekNumber < startWeekNumber + numberOfOccurrences; weekNumber++)
        {
            var weekIndex = weekNumber - startWeekNumber;
            // Each week starts exactly 7 days after the previous one and keeps dateStart's weekday
            // and time, e.g. index 2 gives dateStart + 14 days.
            var weekDate = dateStart.AddDays(weekIndex * 7);

            weeks.Add(new BPlanGeneral_Week(weekDate, weekIndex));

        }

        return weeks;
    }
}
