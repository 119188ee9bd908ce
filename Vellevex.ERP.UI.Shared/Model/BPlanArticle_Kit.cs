/*
 * Models one kit row of a planning grid and lays out its kit days side by side when their bookings
 * overlap in time. DetectOverlaps folds KitDays into one span per event and kit, counts how many
 * spans touch each calendar day, and assigns column indexes to overlapping spans. It then derives
 * ColumnsCount and TotalWidthForKits from the busiest day, and writes HasOverlap, ColumnIndex and
 * ColumnSpan back onto the kit days. KitDays must be filled before the call, and the layout values
 * are stale until it runs again.
 */
using System;
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;
using System.Linq;
using Vellevex.ERP.UI.Shared.Extensions;
using Itenso.TimePeriod;

namespace Vellevex.ERP.UI.Shared.Model;

public class BPlanArticle_Kit : ObjectBase
{
    public int KitIndex { get; set; }
    public int KitId { get; set; }
    public string KitName { get; set; }
    public string KitColor { get; set; }
    public int? NomenclatureId { get; set; }
    public string NomenclatureName { get; set; }
    public string NomenclatureColor { get; set; }
    /// <summary>
    /// Falls back to the nomenclature color when KitColor is null or empty;
    /// BPlanArticle_KitDay.ColorToDisplay only falls back on null.
    /// </summary>
    public string ColorToUse
    {
        get
        {
            if (!string.IsNullOrEmpty(KitColor))
            {
                return KitColor;
            }
            return NomenclatureColor;
        }
    }
    public string InverseColorToUse
    {
        get { return ColorHelper.IdealTextColor(ColorToUse); }
    }
    public List<BPlanArticle_KitDay> KitDays { get; set; }

    public int RowsCount { get; set; }
    public double TotalWidthForKits { get; set; }

    public BPlanArticle_Kit()
    {
        KitDays = new List<BPlanArticle_KitDay>();
    }

    /// <summary>
    /// Holds one event-and-kit span while DetectOverlaps works out the layout; ColumnIndex and
    /// Conflicts are filled in during that pass.
    /// </summary>
    public class TempPlanArticleKit
    {
        public int QuotationId { get; set; }
        public int KitId { get; set; }
        public DateTime DateDebut { get; set; }
        public DateTime DateFin { get; set; }
        public double DurationInDays { get; set; }
        public int? ColumnIndex { get; set; }
        public int Conflicts { get; set; }

        public TempPlanArticleKit(int quotationId, int kitId, List<DateTime> datesDebut, List<DateTime> datesFin)
        {
            QuotationId = quotationId;
            KitId = kitId;
            // An empty list leaves the date at DateTime.MinValue.
            if (datesDebut.Count > 0)
            {
                DateDebut = datesDebut.Min();
            }
            if (datesFin.Count > 0)
            {
                DateFin = datesFin.Max();
            }
            // DurationInDays stays 0 unless both dates were set and the span runs forward, so an
            // inverted or one-day-instant span sorts as shortest.
            if (DateDebut > DateTime.MinValue && DateFin < DateTime.MaxValue && DateFin > DateDebut)
            {
                DurationInDays = (DateFin - DateDebut).TotalDays;
            }
        }
    }

    public void DetectOverlaps(double defaultWidthForKits = 64.0)
    {
        // Days with no event or no positive KitId are left out; the rest collapse to one span per
        // event Id and KitId, ordered by start with longer spans first on ties.
        var temp = KitDays
       .Where(o => o.Evenement != null && o.KitId is not null and > 0)
       .GroupBy(d => new { QuotationId = d.Evenement.Id, KitId = d.KitId.GetValueOrDefault(-1) })
       .Where(o => o.Key.KitId > 0)
       .Select(o => new TempPlanArticleKit(o.Key.QuotationId, o.Key.KitId, o.Select(d => d.DateDebut).ToList(), o.Select(d => d.DateFin).ToList()))
       .OrderBy(o => o.DateDebut)
       .ThenByDescending(o => o.DurationInDays)
       .Distinct()
       .ToList();

        var handledEvents = new List<TempPlanArticleKit>();
        var daysWithConflict = new List<Tuple<DateTime, int>>();
        if (temp.Count > 0)
        {
            var minValue = temp.Min(o => o.DateDebut);
            var maxValue = temp.Max(o => o.DateFin);
            // Starts at midnight of the earliest start so that each entry is one whole calendar
            // day, compared against span start days and exact span ends.
            for (var dateVal = new DateTime(minValue.Year, minValue.Month, minValue.Day); dateVal <= maxValue; dateVal = dateVal.AddDays(1))
            {
                var conflictsPerDay = temp.Count(o => dateVal >= o.DateDebut.Date && dateVal <= o.DateFin);
                daysWithConflict.Add(new Tuple<DateTime, int>(dateVal, conflictsPerDay));
            }
            foreach (var currentEvent in temp)
            {
                if (!currentEvent.ColumnIndex.HasValue)
                {
                    currentEvent.ColumnIndex = 0;
                }
                // Each span is compared only with spans not yet processed, so every overlapping
                // pair is counted once; a later span that overlaps gets the current span's column
                // plus one.
                foreach (var ev in temp.Where(o => o != currentEvent && !handledEvents.Contains(o)).ToList())
                {
                    var evTimeRange = new TimeRange(currentEvent.DateDebut, currentEvent.DateFin, false);
                    var timeRange = new TimeRange(ev.DateDebut, ev.DateFin, false);
                    if (evTimeRange.OverlapsWith(timeRange))
                    {
                        currentEvent.Conflicts++;
                        if (!ev.ColumnIndex.HasValue)
                        {
                            ev.ColumnIndex = 0;
                        }
                        ev.ColumnIndex = currentEvent.ColumnIndex.GetValueOrDefault() + 1;
                        ev.Conflicts++;
                    }
                }
                handledEvents.Add(currentEvent);
            }

            // Only days shared by two or more spans count; with none, maxValeur is 0 and kit days
            // keep their existing layout values.
            var maxValeur = daysWithConflict.Count(o => o.Item2 > 1) > 0 ? daysWithConflict.Where(o => o.Item2 > 1).Max(c => c.Item2) : 0;
            ColumnsCount = maxValeur == 0 ? 1 : maxValeur;
            TotalWidthForKits = defaultWidthForKits;
            if (maxValeur > 0)
            {
                for (int i = 1; i <= maxValeur; i++)
                {
                    // Each extra overlap level adds a shrinking share of the default width: with
                    // 64 and maxValeur 2 this is 64 + 48 + 32, then plus 2 × 2 below, giving 148.
                    TotalWidthForKits += defaultWidthForKits * (1 - (i * 0.25));
                }
                TotalWidthForKits += ColumnsCount * 2;
                foreach (var currentEvent in temp)
                {
                    // Marks every day of the event, whatever its kit, as overlapping.
                    foreach (var kd in KitDays.Where(o => o.Evenement.Id == currentEvent.QuotationId))
                    {
                        kd.HasOverlap = true;
                    }
                    var correspondingKitDays = KitDays.Where(o => (o.Evenement?.Id ?? -1) == currentEvent.QuotationId && currentEvent.KitId == o.KitId).ToList();
                    var correspondingDays = daysWithConflict.Where(o => o.Item1 >= currentEvent.DateDebut.Date && o.Item1 <= currentEvent.DateFin).ToList();
                    // The span widens by the columns its busiest day leaves free: with maxValeur 3
                    // and a peak of 1 on its days, ColumnSpan becomes 3.
                    var dayWithoutConflictCount = maxValeur - (correspondingDays.Count > 0 ? correspondingDays.Max(o => o.Item2) : 0);
                    foreach (var kitDay in correspondingKitDays)
                    {
                        kitDay.ColumnSpan = dayWithoutConflictCount + 1;
                        kitDay.ColumnIndex = currentEvent.ColumnIndex.GetValueOrDefault();
                        // Guards against a span whose days peak above maxValeur, keeping at least
                        // one column.
                        if (kitDay.ColumnSpan <= 0)
                        {
                            kitDay.ColumnSpan = 1;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stays 1 when no day has an overlap.
    /// </summary>
    public int ColumnsCount { get; set; } = 1;

}
