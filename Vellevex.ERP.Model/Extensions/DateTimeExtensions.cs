/*
 * Static calendar helpers for the model: week numbers with the year each week belongs to,
 * "Sem.WW-YYYY" labels, Monday-first week and month-grid bounds, nullable range and min/max
 * checks, due dates, period start and end pairs, and loose time parsing. GetDisplayableWeekNumber
 * goes through GetIso8601WeekOfYear, which returns the week and hands back its year. The
 * month-grid and period helpers start weeks on Monday. StartOfWeek and GetStartOfWeek truncate to
 * midnight, while GetFirstDayOfWeek and GetLastDayOfWeek keep the time of day. GetPeriod maps
 * boolean flags to a PeriodType, then builds inclusive bounds that end one tick before the next
 * period starts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Vellevex.ERP.Model.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// French title-casing rules, created once and reused; false turns off user overrides of
        /// the culture settings.
        /// </summary>
        private static readonly TextInfo frenchTextInfo = new CultureInfo("fr-FR", false).TextInfo;

        public static IReadOnlyList<Tuple<string, int>> MonthsList
        {
            get
            {
                // Month names come from the current culture but are title-cased with French rules.
                // MonthNames holds a thirteenth empty entry, which is dropped before Select
                // numbers the rest, so the pairs run from 1 to 12, for example ("Janvier", 1)
                // under a French culture.
                return DateTimeFormatInfo.CurrentInfo.MonthNames
                    .Where(o => !string.IsNullOrEmpty(o))
                    .Select((item, index) => new Tuple<string, int>(frenchTextInfo.ToTitleCase(item), index + 1)).ToList();
            }
        }

        private static int GetIso8601WeekOfYear(this DateTime date, out int year)
        {
            var cal = CultureInfo.InvariantCulture.Calendar;
            var day = cal.GetDayOfWeek(date);

            // Monday to Wednesday move three days forward, onto the Thursday to Saturday of the
            // same week, where the calendar's FirstFourDayWeek rule agrees with ISO 8601 on both
            // week and year.
            if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
            {
                date = date.AddDays(3);
            }

            year = date.Year;

            var week = cal.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

            // A high week in a month before December belongs to the previous year. Example: Friday
            // 1 January 2021 is not shifted, the calendar gives week 53, and year drops to 2020.
            if (week >= 52 && date.Month < 12)
            {
                year -= 1;
            }

            return week;
        }

        /// <summary>
        /// Returns the week only and discards its year, so early-January dates can report 52 or 53.
        /// </summary>
        public static int GetAbsoluteIso8601WeekOfYear(this DateTime date)
        {
            return GetIso8601WeekOfYear(date, out _);
        }

        public static string GetDisplayableWeekNumber(this DateTime dt)
        {
            // Uses the week's own year, so 1 January 2021 gives "Sem.53-2020".
            return GetDisplayableWeekNumber(GetIso8601WeekOfYear(dt, out var year), year);
        }

        /// <summary>
        /// A null date gives an empty string instead of throwing.
        /// </summary>
        public static string GetDisplayableWeekNumber(this DateTime? dt)
        {
            if (dt == null)
            {
                return string.Empty;
            }

            return GetDisplayableWeekNumber(dt.Value);
        }

        private static string GetDisplayableWeekNumber(int weekNumber, int year)
        {
            // The week is zero-padded to two digits, so week 3 of 2024 prints "Sem.03-2024".
            return $"Sem.{weekNumber:00}-{year}";
        }

        /// <summary>
        /// Adds whole weeks plus one day, then moves a Saturday or Sunday result forward to Monday,
        /// so the result never falls on a weekend. Example: a Friday plus one week is 8 days later,
        /// a Saturday, moved 2 days to Monday. A negative count also adds the extra day: -1 gives
        /// -6 days.
        /// </summary>
        public static DateTime AddWeeks(this DateTime dt, int weeksToAdd)
        {
            var daysToAdd = weeksToAdd * DaysInWeek + 1;

            var dtToReturn = dt.AddDays(daysToAdd);

            if (dtToReturn.DayOfWeek == DayOfWeek.Saturday)
            {
                dtToReturn = dtToReturn.AddDays(2);
            }
            else if (dtToReturn.DayOfWeek == DayOfWeek.Sunday)
            {
                dtToReturn = dtToReturn.AddDays(1);
            }

            return dtToReturn;
        }

        /// <summary>
        /// Steps back to the Monday on or before date and keeps its time of day. A Monday is
        /// returned unchanged.
        /// </summary>
        public static DateTime GetFirstDayOfWeek(this DateTime date)
        {
            while (date.DayOfWeek != DayOfWeek.Monday)
            {
                date = date.AddDays(-1);
            }

            return date;
        }

        /// <summary>
        /// Steps forward to the Sunday on or after date and keeps its time of day.
        /// </summary>
        public static DateTime GetLastDayOfWeek(this DateTime date)
        {
            while (date.DayOfWeek != DayOfWeek.Sunday)
            {
                date = date.AddDays(1);
            }

            return date;
        }

        /// <summary>
        /// Gives the first cell of a Monday-first month grid: the Monday on or before the 1st, at
        /// midnight. When the 1st is a Sunday, this is six days earlier.
        /// </summary>
        public static DateTime GetMonthCalendarFirstDay(this DateTime date)
        {
            return StartOfWeek(new DateTime(date.Year, date.Month, 1), DayOfWeek.Monday);
        }

        private static DateTime StartOfWeek(DateTime dt, DayOfWeek startOfWeek)
        {
            // Counts the days back to the start day. Adding 7 before the modulo keeps the count in
            // 0 to 6: Sunday (0) against Monday (1) gives (7 - 1) % 7 = 6.
            var diff = (DaysInWeek + (dt.DayOfWeek - startOfWeek)) % DaysInWeek;

            return dt.AddDays(-1 * diff).Date;
        }

        /// <summary>
        /// Gives the last cell of a Monday-first month grid: the Sunday on or after the month's
        /// last day, at midnight.
        /// </summary>
        public static DateTime GetMonthCalendarLastDay(this DateTime date)
        {
            var dtFirstDayOfMonth = new DateTime(date.Year, date.Month, 1);

            // Adding a month to the 1st and stepping back one day gives the last day for any month
            // length, 29 February included.
            return EndOfWeek(dtFirstDayOfMonth.AddMonths(1).AddDays(-1), DayOfWeek.Monday);
        }

        /// <summary>
        /// Six days after StartOfWeek, so the time is midnight rather than the end of that day.
        /// </summary>
        public static DateTime EndOfWeek(DateTime dateTime, DayOfWeek startOfWeek)
        {
            return StartOfWeek(dateTime, startOfWeek).AddDays(6);
        }

        /// <summary>
        /// Gives a Monday-first index from 0 to 6, and -1 only for values outside the DayOfWeek
        /// members.
        /// </summary>
        public static int GetDayIndex(this DateTime dateTime)
        {
            return dateTime.DayOfWeek switch
            {
                DayOfWeek.Monday => 0,
                DayOfWeek.Tuesday => 1,
                DayOfWeek.Wednesday => 2,
                DayOfWeek.Thursday => 3,
                DayOfWeek.Friday => 4,
                DayOfWeek.Saturday => 5,
                DayOfWeek.Sunday => 6,
                _ => -1
            };
        }

        /// <summary>
        /// Inclusive check where a missing bound is unbounded on that side. With both bounds null
        /// the result is false.
        /// </summary>
        public static bool IsInRange(this DateTime dateToCheck, DateTime? startDate, DateTime? endDate)
        {
            if (startDate == null && endDate == null)
                return false;

            if (startDate != null && endDate == null)
            {
                return dateToCheck >= startDate.Value;
            }
            else if (startDate == null && endDate != null)
            {
                return dateToCheck <= endDate;
            }
            else if (startDate != null && endDate != null)
            {
                return dateToCheck.IsInRange(startDate.Value, endDate.Value);
            }

            return false;
        }

        public static bool IsInRange(this DateTime dateToCheck, DateTime startDate, DateTime endDate)
        {
            // Both bounds are inclusive; when startDate is after endDate, no date matches.
            return dateToCheck >= startDate && dateToCheck <= endDate;
        }    
        
        public static bool IsInRange(this DateOnly dateToCheck, DateOnly startDate, DateOnly endDate)
        {
            return dateToCheck >= startDate && dateToCheck <= endDate;
        }

        /// <summary>
        /// Returns the larger of two nullable dates, ignoring a null side; it is null only when
        /// both are null.
        /// </summary>
        public static DateTime? MaxDate(this DateTime? date1, DateTime? date2)
        {
            if (date1.HasValue && date2.HasValue)
                return date1.Value > date2.Value ? date1 : date2;
            else if (date1.HasValue)
                return date1;
            else if (date2.HasValue)
                return date2;
            else
                return null;
        }


        public static DateTime? MinDate(this DateTime? date1, DateTime? date2)
        {
            // On equal values date1 is returned.
            if (date1.HasValue && date2.HasValue)
                return date1.Value > date2.Value ? date2 : date1;
            else if (date1.HasValue)
                return date1;
            else if (date2.HasValue)
                return date2;
            else
                return null;
        }

        /// <summary>
        /// A null date stays null, and a negative day count returns fromDate unchanged. Otherwise
        /// the days are added, and endOfMonth moves the result to the last day of its month at
        /// midnight. Example: 20 January 2023 plus 30 days is 19 February, which becomes 28
        /// February.
        /// </summary>
        public static DateTime? GetDueDate(this DateTime? fromDate, int days, bool endOfMonth = false)
        {
            if (fromDate == null)
                return null;

            if (days < 0)
            {
                return fromDate;
            }

            var res = fromDate.Value.AddDays(days);

            if (endOfMonth)
            {
                // If building the month-end date throws, the exception is swallowed and res keeps
                // the date with the days added.
                try
                {
                    var lastDay = DateTime.DaysInMonth(res.Year, res.Month);
                    res = new DateTime(res.Year, res.Month, lastDay);
                }
                catch
                {
                }
            }
            return res;
        }

        public static TimeSpan GetTotalDuration(DateTime? begin, DateTime? end)
        {
            // Zero when either end is missing; an end before begin gives a negative span.
            return begin != null && end != null ? end.Value - begin.Value : TimeSpan.Zero;
        }

        private static DateTime GetStartOfWeek(DateTime date)
        {
            // Monday-based offset: Monday gives 0 and Sunday gives (0 - 1 + 7) % 7 = 6. The method
            // returns that Monday at midnight.
            var diff = (int)date.DayOfWeek - 1 + DaysInWeek;

            diff %= DaysInWeek;

            return date.Date.AddDays(-diff);
        }

        /// <summary>
        /// The kinds of period GetPeriod computes; None leaves both bounds null.
        /// </summary>
        public enum PeriodType
        {
            None,
            Day,
            WorkWeek,
            Week,
            Month
        }

        /// <summary>
        /// Each flag is tested in turn and a later true flag overrides an earlier one, so Day wins
        /// over WorkWeek, which wins over Week, then Month. All false gives None.
        /// </summary>
        public static void GetPeriod(this DateTime? selectedDate, bool isMonth, bool isWeek, bool isWorkWeek, bool isDay, out DateTime? startDate, out DateTime? endDate)
        {
            var type = PeriodType.None;

            if (isMonth)
                type = PeriodType.Month;

            if (isWeek)
                type = PeriodType.Week;

            if (isWorkWeek)
                type = PeriodType.WorkWeek;

            if (isDay)
                type = PeriodType.Day;

            GetPeriod(selectedDate, type, out startDate, out endDate);
        }

        private static void GetPeriod(DateTime? selectedDate, PeriodType periodType, out DateTime? startDate, out DateTime? endDate)
        {
            // Truncating to midnight makes every bound start at 00:00, whatever the time of
            // selectedDate.
            var referenceDate = !selectedDate.HasValue ? default(DateTime?) : selectedDate.GetValueOrDefault().Date;

            startDate = null;
            endDate = null;

            if (!referenceDate.HasValue || periodType == PeriodType.None)
                return;

            switch (periodType)
            {
                case PeriodType.Day:

                    startDate = referenceDate;
                    // Ends one tick before the next midnight, so the whole day is inside the
                    // inclusive range.
                    endDate = referenceDate.Value.AddDays(1).AddTicks(-1);

                    break;

                case PeriodType.WorkWeek:

                    startDate = GetStartOfWeek(referenceDate.Value);
                    // Five days from Monday minus one tick ends on Friday at 23:59:59.9999999.
                    endDate = startDate.Value.AddDays(5).AddTicks(-1);

                    break;

                case PeriodType.Week:

                    startDate = GetStartOfWeek(referenceDate.Value);
                    endDate = startDate.Value.AddDays(DaysInWeek).AddTicks(-1);

                    break;

                case PeriodType.Month:

                    // Covers the whole Monday-first grid of the month, not just its days. For
                    // March 2024, whose 1st is a Friday and 31st a Sunday, the range runs from
                    // Monday 26 February to the end of Sunday 31 March.
                    var firstDayMonth = new DateTime(referenceDate.Value.Year, referenceDate.Value.Month, 1);

                    startDate = GetStartOfWeek(firstDayMonth);

                    var lastDayMonth = firstDayMonth.AddMonths(1).AddDays(-1);

                    var lastWeekStart = GetStartOfWeek(lastDayMonth);
                    var nextWeekStart = lastWeekStart.AddDays(DaysInWeek);

                    endDate = nextWeekStart.AddTicks(-1);

                    break;
            }
        }

        /// <summary>
        /// Accepts loose time input and returns that time on today's date, or null when the input
        /// cannot be read.
        /// </summary>
        public static DateTime? ParseCustomTime(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return null;
            }

            if (input.Contains(":"))
            {
                // "H:M" with integer parts becomes four digits, so "9:5" becomes "0905". Other
                // colon input is left as it is for the HH:mm format.
                var splitted = input.Split(':');

                if (splitted.Length == 2 && int.TryParse(splitted[0], out var hours) && int.TryParse(splitted[1], out var minutes))
                {
                    input = $"{hours:00}{minutes:00}";
                }
            }
            else
            {
                // Short digit-only input is padded: "9" becomes "0900", "14" becomes "1400" and
                // "930" becomes "0930". A three-digit value that starts with 0 gets a trailing
                // zero instead, so "045" becomes "0450".
                switch (input.Length)
                {
                    case 1 when char.IsDigit(input[0]):
                        input = "0" + input + "00";
                        break;
                    case 2 when input.All(c => char.IsDigit(c)):
                        input += "00";
                        break;
                    case 3 when input.All(c => char.IsDigit(c)):
                        input = input.StartsWith("0") ? input + "0" : "0" + input;
                        break;
                }
            }

            // Out-of-range values such as "2500" fail both formats and return null.
            var formats = new[]
            {
                "HHmm",
                "HH:mm"
            };

            foreach (var format in formats)
            {
                // A null provider makes parsing use the current culture.
                if (TimeOnly.TryParseExact(input, format, null, DateTimeStyles.None, out var time))
                {
                    return DateOnly.FromDateTime(DateTime.Today).ToDateTime(time);
                }
            }

            return null;
        }

        #region FIELDS

        private const int DaysInWeek = 7;

        #endregion
    }
}
