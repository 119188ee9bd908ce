/*
 * Builds the data for a general planning view over a date range. BuildDays makes one day object
 * per date, and the constructor gives each day the events returned for its date, then gives every
 * day the same MaxPlans value. Days and WeekNumbers are observable properties generated from the
 * private fields at the end.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BPlanGeneral : ObservableObject
    {
        public BPlanGeneral(DateTime dateStart,
            DateTime dateEnd,
            int? monthNumber,
            List<EvenementToList> evenements,
            string defaultColorForPlan = "#D3D3D3")
        {
            {
                WeekNumbers = BPlanGeneral_Week.Build(dateStart, 5);

                List<BPlanGeneral_Day> daysList = BuildDays(dateStart, dateEnd, monthNumber);
                Days = new List<BPlanGeneral_Day>();

                // These two values go by ref into every GetEvenements call, so whatever one day's
                // call leaves in them is still there for the next day.
                List<BPlanGeneral_Summary.QuotationPositionIndex> usedPositions = new List<BPlanGeneral_Summary.QuotationPositionIndex>();
                int currentPosition = 0;
                foreach (BPlanGeneral_Day planDay in daysList)
                {
                    //on récup la liste des planning du jour
                    List<BPlanGeneral_Evenement> plans = BPlanGeneral_Summary.GetEvenements(planDay.DatePlan, evenements, defaultColorForPlan, ref usedPositions, ref currentPosition);

                    planDay.Evenements = new List<BPlanGeneral_Evenement>(plans);
                    Days.Add(planDay);
                }
                // MaxPlans is the largest event count of any day, or 0 when there are no days; for
                // example, counts 2, 0 and 3 give 3 on every day.
                int maxPlans = 0;
                if (Days.Count > 0)
                {
                    int[] maxs = Days.Select(o => o.Evenements?.Count ?? 0).ToArray();
                    if (maxs.Length != 0)
                    {
                        maxPlans = maxs.Max();
                    }
                }

                Days.ForEach(pd => pd.MaxPlans = maxPlans);
            }
        }

        public static List<BPlanGeneral_Day> BuildDays(DateTime startOfPeriod, DateTime endOfPeriod, int? monthNumber)
        {
            List<BPlanGeneral_Day> days = new List<BPlanGeneral_Day>();
            // When the end is after the start, the count is the whole days between them plus one,
            // with the fraction cut off; from the 1st to the 7th at the same hour this gives 6 + 1
            // = 7.
            int periodInDays = 1;
            if(endOfPeriod.Date > startOfPeriod.Date)
                periodInDays = (int)(endOfPeriod - startOfPeriod).TotalDays + 1;
            int weekIndex = -1;
            int weekNumber = -1;
            DateTime firstDayOfPeriod = startOfPeriod;
            for (int i = 0; i < periodInDays; i++)
            {                
                //computing dates/indexes
                if (i % 7 == 0)
                {
                    // Weeks are blocks of seven days counted from the start date, not calendar
                    // weeks. Each block takes the ISO week number of its first day.
                    weekIndex++;
                    weekNumber = firstDayOfPeriod.AddDays(i).GetAbsoluteIso8601WeekOfYear();
                }
                DateTime newDate = firstDayOfPeriod.AddDays(i);

                // With no monthNumber, every day is in the period and counts as a first day.
                // Otherwise a day is in the period only if it falls in that month, and only the
                // 1st of that month is the first day.
                days.Add(new BPlanGeneral_Day(newDate, startOfPeriod, weekIndex, weekNumber, (!monthNumber.HasValue || (newDate.Month == monthNumber.Value && newDate.Day == 1)), (!monthNumber.HasValue || newDate.Month == monthNumber.Value)));
            }
            return days;
        }

        [ObservableProperty] private List<BPlanGeneral_Day> days;
        [ObservableProperty] private List<BPlanGeneral_Week> weekNumbers;
    }
}
