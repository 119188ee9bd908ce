/*
 * Builds an article planning grid over a date range: a row of day cells, then one row per
 * nomenclature that a kit or event detail refers to, each with per-day lanes and its kits. Events
 * are then placed on the grid. A detail with a kit id becomes a bar on that kit and marks the
 * row's days in range as planned. A detail with only a nomenclature id is added as unplanned on
 * each day of its span. Last, every lane day checks its row's kits for conflicts, so Days must
 * exist before lanes are made, and kits must be indexed before events are placed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.UI.Shared;
using Vellevex.ERP.UI.Shared.Model.ToPlan;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BPlanArticle : ObservableObject
    {
        [ObservableProperty]
        private List<BPlanArticle_Day> days;

        [ObservableProperty]
        private List<BPlanArticle_Nomenclature> nomenclatures;

        public bool IsToday { get; set; }

        /// <summary>
        /// Null lists act as empty; a nomenclature in the input that no kit or event detail refers
        /// to gets no row.
        /// </summary>
        public BPlanArticle(
            DateTime dateStart,
            DateTime dateEnd,
            List<NomenclatureToList>? nomenclatures,
            List<KitToList>? kits,
            List<EvenementArticleToList>? evenements)
        {
            Days = BuildDays(dateStart, dateEnd);

            // Build list of nomenclature IDs to display from kits and evenements
            Nomenclatures = new List<BPlanArticle_Nomenclature>();
            // A kit with no nomenclature maps to -1 and is dropped by the positive filter; for
            // nomenclature ids 3, 3 and null the result is [3].
            var nomenclatureIdsToKeep = kits?.Select(o => o.Nomenclature?.Id ?? -1).Where(o => o > 0).Distinct().ToList() ?? new List<int>();
            // Both the main and the alternate nomenclature of each detail count, so a nomenclature
            // used only as an alternate still gets a row.
            nomenclatureIdsToKeep.AddRange(evenements?.SelectMany(o => o.Details ?? new List<EvenementDetailToList>()).Select(o => o.NomenclatureId.GetValueOrDefault(-1)).Where(i => i > 0) ?? new List<int>());
            nomenclatureIdsToKeep.AddRange(evenements?.SelectMany(o => o.Details ?? new List<EvenementDetailToList>()).Select(o => o.AlternateNomenclatureId.GetValueOrDefault(-1)).Where(i => i > 0) ?? new List<int>());
            // Duplicates from merging the kit and event sources are removed here.
            nomenclatureIdsToKeep = nomenclatureIdsToKeep.Distinct().ToList();

            if (nomenclatures != null && nomenclatures.Count > 0)
            {
                // Rows keep the order of the input nomenclature list.
                var validNomenclatures = nomenclatures.Where(o => nomenclatureIdsToKeep.Contains(o.Id)).ToList();
                foreach (var nomenclature in validNomenclatures)
                {
                    // Each lane has one entry per Days element in the same order, so lane
                    // positions line up with Days positions.
                    var nomenclatureArticle = new BPlanArticle_Nomenclature
                    {
                        NomenclatureId = nomenclature.Id,
                        NomenclatureColor = nomenclature.Color,
                        NomenclatureName = nomenclature.Name,
                        // Initialize the per-day lanes
                        NomenclatureDays = Days.Select(o => new BPlanArticle_NomenclatureDay(o)).ToList()
                    };

                    // Add possible kits linked to this nomenclature
                    if (kits != null)
                    {
                        var kitsForNomenclature = kits.Where(o => o.Nomenclature != null && o.Nomenclature.Id == nomenclature.Id).ToList();
                        foreach (var kit in kitsForNomenclature)
                        {
                            nomenclatureArticle.Kits.Add(new BPlanArticle_Kit
                            {
                                KitId = kit.Id,
                                KitName = kit.Name,
                                KitColor = kit.ColorToUse,
                                NomenclatureId = kit.Nomenclature?.Id,
                                NomenclatureName = kit.Nomenclature?.Name,
                                NomenclatureColor = kit.Nomenclature?.Color
                            });
                        }
                    }

                    // Include a default generic kit slot when no kit is linked
                    if (!nomenclatureArticle.Kits.Any())
                    {
                        // This keeps at least one kit in every row, so index 0 always exists for
                        // layout.
                        nomenclatureArticle.Kits.Add(new BPlanArticle_Kit());
                    }

                    // Assign indices
                    var index = 0;
                    // KitIndex is the position within this row only and restarts at 0 for each
                    // nomenclature.
                    foreach(var kit in nomenclatureArticle.Kits)
                    {
                        kit.KitIndex = index;
                        index++;
                    }

                    Nomenclatures.Add(nomenclatureArticle);
                }
            }

            // Place evenements on kits and nomenclature days
            if (evenements != null)
            {
                // BuildDays always returns at least one day, so this branch runs whenever
                // evenements is not null.
                var allDays = Days.Select(o => o.DatePlan).ToList();
                if (allDays != null && allDays.Count > 0)
                {
                    var displayMinDate = allDays.Min();
                    var displayMaxDate = allDays.Max();
                    // The lookup below takes the first kit with a matching KitId across all rows,
                    // so only that instance receives the event.
                    var allKits = Nomenclatures.SelectMany(o => o.Kits).ToList();
                    foreach(var evenement in evenements)
                    {
                        if(evenement.Details is not null)
                        {
                            foreach (var evenementDetail in evenement.Details)
                            {
                                // A detail with a KitId is handled only by this branch; if its kit
                                // has no row, its NomenclatureId is not used instead.
                                if (evenementDetail.KitId.HasValue)
                                {
                                    // Evenement with kit
                                    var kit = allKits.FirstOrDefault(o => o.KitId == evenementDetail.KitId.Value);
                                    if (kit is not null)
                                    {
                                        // Create kit day and add it to kit
                                        var kitDay = new BPlanArticle_KitDay
                                        {
                                            DisplayStartDate = displayMinDate,
                                            DisplayEndDate = displayMaxDate,
                                            KitId = kit.KitId,
                                            KitName = kit.KitName,
                                            KitColor = evenementDetail.Kit_Color,
                                            KitUsagePercent = evenementDetail.KitUsagePercent,
                                            NomenclatureName = kit.NomenclatureName,
                                            NomenclatureColor = kit.NomenclatureColor,
                                            OriginalNomenclatureName = evenementDetail.Nomenclature_Name,
                                            OriginalNomenclatureColor = evenementDetail.Nomenclature_Color,
                                            AlternateNomenclatureName = evenementDetail.AlternateNomenclature_Name,
                                            AlternateNomenclatureColor = evenementDetail.AlternateNomenclature_Color,
                                            Evenement = evenement
                                        };
                                        // DayIndex is set only when the event starts on a shown
                                        // day; an event starting before the period keeps the
                                        // default index.
                                        var day = Days.FirstOrDefault(o => o.DatePlan.Date == evenement.EvenementStartDate?.Date);
                                        if (day is not null)
                                        {
                                            kitDay.DayIndex = Days.IndexOf(day);
                                        }
                                        kit.KitDays.Add(kitDay);

                                        // Add planned event to nomenclature day
                                        if (evenement.EvenementStartDate.HasValue && evenement.EvenementEndDate.HasValue)
                                        {
                                            // The row is found by the kit instance itself, not by
                                            // id.
                                            var nomenExpected = Nomenclatures.FirstOrDefault(o => o.Kits.Contains(kit));
                                            if (nomenExpected is not null)
                                            {
                                                // The lower bound compares dates only, but the upper
                                                // bound compares each day's midnight with the full
                                                // end timestamp, so an end of 10 March 14:00 still
                                                // includes 10 March.
                                                var evenementDays = nomenExpected.NomenclatureDays.Where(o => o.Date.HasValue &&
                                                                                                          o.Date.Value.Date >= evenement.EvenementStartDate.Value.Date &&
                                                                                                          o.Date.Value.Date <= evenement.EvenementEndDate);
                                                foreach (var evenementDay in evenementDays)
                                                {
                                                    if (evenementDay is not null)
                                                    {
                                                        evenementDay.PlanifiedEvents.Add(evenement);
                                                    }
                                                }
                                            }
                                        }

                                        // Check overlaps for added kit
                                        kit.DetectOverlaps(64.0);
                                    }
                                }
                                else if (evenementDetail.NomenclatureId.HasValue)
                                {
                                    // Evenement with nomenclature
                                    var nomenclature = Nomenclatures.FirstOrDefault(o => o.NomenclatureId == evenementDetail.NomenclatureId.Value);
                                    // Rows exist only for ids kept earlier, so a nomenclature
                                    // missing from the input list is skipped here.
                                    if (nomenclature is not null)
                                    {
                                        if (evenement.EvenementStartDate.HasValue && evenement.EvenementEndDate.HasValue)
                                        {
                                            // Add unplanified event to nomenclature day
                                            var evenementDay = evenement.EvenementStartDate!.Value;
                                            // The walk keeps the start's time of day; from 10
                                            // March 09:00 to 12 March 08:00 it visits 10 and 11
                                            // March, then 12 March 09:00 is past the end and stops
                                            // it.
                                            while (evenementDay <= evenement.EvenementEndDate.Value)
                                            {
                                                var nomenclatureDay = nomenclature.NomenclatureDays.FirstOrDefault(o => o.Date.HasValue && o.Date.Value.Date == evenementDay.Date);
                                                if (nomenclatureDay is not null)
                                                {
                                                    // This check stops the same event being added twice
                                                    // to a day when several of its details name this
                                                    // nomenclature.
                                                    if (!nomenclatureDay.UnplanifiedEvents.Contains(evenement))
                                                    {
                                                        nomenclatureDay.UnplanifiedEvents.Add(evenement);
                                                    }
                                                }
                                                evenementDay = evenementDay.AddDays(1);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Check kit planification conflicts for each nomenclature day
            foreach (var nomenclature in Nomenclatures)
            {
                foreach (var nomenclatureDay in nomenclature.NomenclatureDays)
                {
                    // This runs after all events are placed, so each day sees its full planned set
                    // and every kit's days.
                    nomenclatureDay.CheckKitPlanificationConflicts(nomenclature.Kits);
                }
            }
        }

        /// <summary>
        /// Returns one day per date from the start, with week data and a weekend flag. The count is
        /// 1 when the end date is not after the start date. Otherwise it is the whole days between
        /// the two timestamps plus one, so 1 March 08:00 to 3 March 06:00 gives 1.9, truncated to
        /// 1, giving 2 days. Each day keeps the start's time of day.
        /// </summary>
        private static List<BPlanArticle_Day> BuildDays(DateTime startOfPeriod, DateTime endOfPeriod)
        {
            var result = new List<BPlanArticle_Day>();

            // Ensure at least one day
            int totalDays = endOfPeriod.Date > startOfPeriod.Date ? (int)(endOfPeriod - startOfPeriod).TotalDays + 1 : 1;

            // Compute week boundaries
            int weekIndex = -1;
            // Both stay at -1 only until the first loop pass sets them.
            int weekNumber = -1;
            var firstDayOfPeriod = startOfPeriod;

            for (int i = 0; i < totalDays; i++)
            {
                // every 7 days increment week index
                if (i % 7 == 0)
                {
                    // Weeks here are 7-day blocks counted from the period start, not calendar
                    // weeks.
                    weekIndex++;
                    // The whole block takes the week number of its first day, so a block starting
                    // on a Thursday labels the following Monday with that Thursday's week.
                    weekNumber = firstDayOfPeriod.AddDays(i).GetAbsoluteIso8601WeekOfYear();
                }

                var d = firstDayOfPeriod.AddDays(i);
                bool isWeekEnd = d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday;

                // The base class receives the same date, week and weekend values that the day
                // constructor sets again.
                result.Add(new BPlanArticle_Day(d, startOfPeriod, weekIndex, weekNumber, isWeekEnd));
            }

            return result;
        }

    }
}
