/*
 * Exercises the model-layer rules with xUnit theories: document number formatting with its
 * fiscal-year shift, plain text to RTF, ISO week numbering, planning period bounds, dunning level
 * choice and the per-access rights string. Every case compares against literal values, so each one
 * also works as a worked example of its rule.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;
using Xunit;

namespace Vellevex.ERP.Tests.Model;

public class RulesTests
{
    /// <summary>
    /// On 2025-03-15 with counter 42, [A4] gives 2025, [A2] gives 25, [M2] gives 03 and [N5] gives
    /// 00042. FiscalYearStart with September moves the year back to 2024 because March comes before
    /// the start month, while a March start or FiscalYearEnd keeps 2025. The [N2] format and the
    /// two-counter format are both expected to give null.
    /// </summary>
    [Theory]
    [InlineData("FA[A4]-[M2]-[N5]", CounterInitialisationMode.Never, null, "FA2025-03-00042")]
    [InlineData("D[A2][N3]", CounterInitialisationMode.Year, 9, "D25042")]
    [InlineData("[A4][M2]-[N3]", CounterInitialisationMode.FiscalYearStart, 9, "202403-042")]
    [InlineData("[A4]-[N3]", CounterInitialisationMode.FiscalYearEnd, 9, "2025-042")]
    [InlineData("[A4]-[N3]", CounterInitialisationMode.FiscalYearStart, 3, "2025-042")]
    [InlineData("F[N2]", CounterInitialisationMode.Never, null, null)]
    [InlineData("[N3]-[N4]", CounterInitialisationMode.Never, null, null)]
    public void Numbering_expands_counter_year_and_month_with_the_fiscal_year_shift(string format, CounterInitialisationMode mode, int? fiscalStartMonth, string? expected)
        => Assert.Equal(expected, format.Numbering_FormatNumber(42, mode, new DateTime(2025, 3, 15), fiscalStartMonth));

    /// <summary>
    /// Braces are escaped with a backslash and the text is wrapped in a group with language and
    /// direction words. A null expectation means the input must come back unchanged.
    /// </summary>
    [Theory]
    [InlineData("a{b}", @"{\lang1036\ltrch a\{b\}}")]
    [InlineData("", null)]
    public void Plain_text_is_wrapped_in_RTF(string text, string? expectedPart)
    {
        var rtf = text.CreateRTFStringFromPlainText();
        if (expectedPart == null) Assert.Equal(text, rtf);
        else Assert.Contains(expectedPart, rtf);
    }

    /// <summary>
    /// 2021-01-01 is a Friday whose Thursday is 2020-12-31, so it falls in week 53 of 2020.
    /// 2024-12-31 is a Tuesday whose Thursday is in 2025, so it falls in week 1 of 2025.
    /// </summary>
    [Theory]
    [InlineData("2021-01-01", 53, "Sem.53-2020")]
    [InlineData("2024-12-31", 1, "Sem.01-2025")]
    [InlineData("2025-06-30", 27, "Sem.27-2025")]
    public void Iso_weeks_belong_to_the_year_of_their_thursday(string date, int week, string display)
    {
        var dt = DateTime.Parse(date);
        Assert.Equal((week, display), (dt.GetAbsoluteIso8601WeekOfYear(), dt.GetDisplayableWeekNumber()));
    }

    /// <summary>
    /// The selection is Friday 2025-08-15. The month period starts on Monday July 28, the one
    /// before August 1, and runs through Sunday August 31. A week runs from Monday through Sunday,
    /// a work week stops after Friday, and a day drops the time.
    /// </summary>
    [Theory]
    [InlineData(true, false, false, false, "2025-07-28", "2025-09-01")]
    [InlineData(false, true, false, false, "2025-08-11", "2025-08-18")]
    [InlineData(false, false, true, false, "2025-08-11", "2025-08-16")]
    [InlineData(false, false, false, true, "2025-08-15", "2025-08-16")]
    public void Planning_periods_run_from_a_monday_to_the_end_of_their_last_day(bool month, bool week, bool workWeek, bool day, string start, string endExclusive)
    {
        DateTime? selected = new DateTime(2025, 8, 15, 14, 30, 0);
        selected.GetPeriod(month, week, workWeek, day, out var startDate, out var endDate);
        // The end is one tick before the exclusive bound, which makes it the last instant of the
        // final day.
        Assert.Equal((DateTime.Parse(start), DateTime.Parse(endExclusive).AddTicks(-1)), (startDate, endDate));
    }

    /// <summary>
    /// Level 1 waits 10 days and level 2 waits 30. At 20 days with nothing sent the result is level
    /// 1; at 20 days after level 1 it is nothing; at 40 days it is level 2; a settled invoice gets
    /// nothing.
    /// </summary>
    [Theory]
    [InlineData(InvoiceState.Envoye, 20, null, 1)]
    [InlineData(InvoiceState.Retard_Paiement, 20, 1, null)]
    [InlineData(InvoiceState.Envoye, 40, 1, 2)]
    [InlineData(InvoiceState.Regle, 40, null, null)]
    public void Dunning_applies_the_next_level_whose_delay_after_the_due_date_is_over(InvoiceState state, int daysOverdue, int? levelSent, int? expectedLevel)
    {
        var invoice = new InvoiceToList
        {
            State = state,
            DueDate = DateTime.Today.AddDays(-daysOverdue),
            Dunnings = levelSent == null ? null : [new InvoiceDunningToList { DunningLevel = levelSent }],
        };
        invoice.SetDunningState([new() { DunningLevel = 2, DelayInDays = 30 }, new() { DunningLevel = 1, DelayInDays = 10 }]);
        Assert.Equal(expectedLevel, invoice.DunningToApply?.DunningLevel);
    }

    /// <summary>
    /// The access is read from the character at index 1. A null string with "01" added ends as
    /// "01".
    /// </summary>
    [Theory]
    [InlineData("01", null, true, "01")]
    [InlineData(null, "01", true, "01")]
    [InlineData("00", "00", false, "00")]
    public void Rights_string_holds_one_bit_per_access_from_position_1(string? rights, string? added, bool webAccess, string expected)
    {
        var r = new ApplicationRights(rights);
        r.Add(added);
        Assert.Equal((webAccess, expected), (r[ApplicationAccess.WebAccessToAllEvents], r.ToString()));
    }
}
