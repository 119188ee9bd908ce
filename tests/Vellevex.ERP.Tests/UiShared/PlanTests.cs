/*
 * Builds small plans from events placed a set number of days after a fixed Monday and checks how
 * the general, staff and article plans lay out days, weeks, rows, alerts and kit conflicts. The
 * Event helper makes each event with one detail line whose QuotationId equals the event id. That
 * line ties the event either to a kit or to a nomenclature only. The tests then compare the days,
 * weeks, rows and counts in each plan with values worked out by hand.
 */
using System.Globalization;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Shared.Model;
using Xunit;

namespace Vellevex.ERP.Tests.UiShared;

public class PlanTests
{
    /// <summary>
    /// The plan assertions below treat this Monday as the first day of ISO week 10.
    /// </summary>
    private static readonly DateTime Monday = new(2025, 3, 3);

    /// <summary>
    /// firstDay and lastDay are day offsets from Monday, and both bounds are included in the
    /// event's days.
    /// </summary>
    private static T Event<T>(int id, int firstDay, int lastDay, int? kitId = null, QuotationState state = QuotationState.Accepted, int? nomenclatureId = null)
        where T : EvenementBaseToList, new()
        => new()
        {
            Id = id, State = state,
            ManifestationDebut = Monday.AddDays(firstDay), ManifestationFin = Monday.AddDays(lastDay),
            Details = new() { new() { QuotationId = id, KitId = kitId, NomenclatureId = nomenclatureId } },
        };

    [Fact]
    public void General_plan_weeks_lanes_and_alerts()
    {
        var first = Event<EvenementToList>(1, 2, 3, kitId: 10);
        first.Montages = new() { Monday.AddDays(1) };
        first.Demontages = new() { Monday.AddDays(4) };
        var second = Event<EvenementToList>(2, 3, 7, kitId: 10);

        // Monday through Monday plus 34 days covers 35 days, which is exactly five ISO weeks,
        // numbered 10 to 14.
        var plan = new BPlanGeneral(Monday, Monday.AddDays(34), 3, new() { first, second });

        Assert.Equal(plan.Days.Select(d => ISOWeek.GetWeekOfYear(d.DatePlan)), plan.Days.Select(d => d.WeekNumber));
        Assert.Equal(new[] { 10, 11, 12, 13, 14 }, plan.WeekNumbers.Select(w => w.WeekNumber));
        // Day 1 holds only the first event's montage, and it is marked as the start of that event.
        var montage = plan.Days[1].Evenements.Single();
        Assert.True(montage.IsMontage && montage.IsEvenementDebut);
        Assert.True(plan.Days[4].Evenements.Single(e => e.QuotationId == 1).IsDemontage);
        // le même kit deux fois le même jour : alerte ; la 2e manifestation garde sa ligne
        Assert.All(plan.Days[3].Evenements, e => Assert.True(e.HasAlert));
        // Day 5 holds only the second event (days 3 to 7), because the first event was taken down
        // on day 4.
        Assert.Equal(1, plan.Days[5].Evenements.Single().PositionIndex);
        Assert.False(plan.Days[5].Evenements.Single().HasAlert);
        // Day 0 has no events, yet MaxPlans is 2, so it reflects the busiest day in the range (day
        // 3) and not the day itself.
        Assert.Equal(2, plan.Days[0].MaxPlans);
    }

    [Fact]
    public void Staff_plan_puts_each_affectation_on_its_staff_and_day()
    {
        var staffs = new List<StaffToList> { new() { Id = 1 }, new() { Id = 2 } };
        // the same quotation prepared then set up that day by the same staff
        var preparation = new QuotationStaffPlanToList { Staff = staffs[0], PlanDate = Monday.AddDays(1), Quotation = new QuotationToList { Id = 1 }, IsPreparation = true };
        var affectation = new QuotationStaffPlanToList { Staff = staffs[0], PlanDate = Monday.AddDays(1), Quotation = new QuotationToList { Id = 1 }, IsMontage = true };
        var evenement = Event<EvenementToList>(1, 2, 3);
        evenement.Montages = new() { Monday.AddDays(1) };

        var plan = new BPlanStaff(Monday, Monday.AddDays(6), staffs, new() { preparation, affectation }, new() { evenement });

        // Each of the two staff gets one row for each of the 7 days: 2 × 7 = 14.
        Assert.Equal(14, plan.DaysForStaff.Count);
        var day = plan.DaysForStaff.Where(d => d.DatePlan == Monday.AddDays(1)).ToList();
        // The first staff's row counts the montage once, and the second staff's row shows 0 rather
        // than null.
        Assert.Equal(new int?[] { 1, 0 }, day.Select(d => d.MontagesCount));
        Assert.Equal(1, plan.DaysSummary[1].MontagesCount);
        // The summary has one entry per day, indexed from 0 to 6.
        Assert.Equal(Enumerable.Range(0, 7), plan.DaysSummary.Select(d => d.DayIndex));
        // a list keeps the selected affectation only if it is of the same quotation
        Assert.False(preparation.EqualsForSelection(new QuotationStaffPlanToList { Quotation = new QuotationToList { Id = 2 } }));
    }

    [Theory]
    // 2e devis sur le même kit : chevauchement, simple contact (même dernier/premier jour), aucun
    [InlineData(2, 1, 2, true, KitPlanificationConflict.ConflictSent)]
    [InlineData(3, 0, 2, true, KitPlanificationConflict.ConflictSent)]
    [InlineData(5, 0, 1, false, KitPlanificationConflict.noConflict)]
    public void Article_plan_lays_out_kit_overlaps_and_finds_conflicts(int secondStart, int secondColumn, int columns, bool overlap, KitPlanificationConflict dayThree)
    {
        var nomenclature = new NomenclatureToList { Id = 5, Name = "Stand" };
        var kits = new List<KitToList> { new() { Id = 10, Nomenclature = nomenclature }, new() { Id = 11, Nomenclature = nomenclature } };
        var evenements = new List<EvenementArticleToList>
        {
            Event<EvenementArticleToList>(1, 1, 3, kitId: 10),
            Event<EvenementArticleToList>(2, secondStart, secondStart + 1, kitId: 10, state: QuotationState.Sent),
            Event<EvenementArticleToList>(3, 6, 6, nomenclatureId: 5),
        };

        var plan = new BPlanArticle(Monday, Monday.AddDays(6), new() { nomenclature }, kits, evenements);

        var kit = plan.Nomenclatures.Single().Kits.Single(k => k.KitId == 10);
        Assert.Equal(columns, kit.ColumnsCount);
        Assert.Equal(secondColumn, kit.KitDays.Single(d => d.Evenement.Id == 2).ColumnIndex);
        Assert.All(kit.KitDays, d => Assert.Equal(overlap, d.HasOverlap));
        var days = plan.Nomenclatures.Single().NomenclatureDays;
        Assert.Equal(dayThree, days[3].KitPlanificationConflicts);
        // On day 1 only the first quotation is present, and it is on kit 10, so that day counts as
        // fully planned.
        Assert.Equal(NomenclatureDayState.fullyPlanified, days[1].DayState);
        Assert.Equal(NomenclatureDayState.unplanifiedAcceptedQuotations, days[6].DayState);
        Assert.Equal(KitPlanificationConflict.noConflict, days[6].KitPlanificationConflicts);
    }
}
