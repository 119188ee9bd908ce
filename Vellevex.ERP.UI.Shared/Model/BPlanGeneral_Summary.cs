/*
 * Lays out planning events day by day: each event active on a date becomes a
 * BPlanGeneral_Evenement carrying its quotation and delivery fields, its IsPreparation, IsMontage
 * and IsDemontage flags, its first and last day markers and a stock alert. A shared list of
 * QuotationPositionIndex records gives each quotation a position slot that it keeps from one
 * processed day to the next while it stays active, and freed slots are reused lowest first.
 * SetEvenements walks planDays in date order and writes each day's sorted list into its
 * Evenements. GetEvenements does the same work for one day and leaves the slot list and the
 * highest index with the caller through ref parameters.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Shared.Model;

/// <summary>
/// Declares no instance members; all the work is in the static methods, which fill BPlanGeneral_Day
/// and BPlanGeneral_Evenement objects.
/// </summary>
public class BPlanGeneral_Summary
    : ObservableObject 
{

    #region Internal Types
    
    /// <summary>
    /// Pairs a quotation id with the position slot it holds; the list of these is the only state
    /// carried from one day to the next.
    /// </summary>
    internal class QuotationPositionIndex
    {
        /// <summary>
        /// Matched against the event Id, and a list holds at most one record per id, since a record
        /// is only added when FirstOrDefault finds none for that id.
        /// </summary>
        public int QuotationId { get; set; }
        
        /// <summary>
        /// Zero-based slot, copied to PositionIndex and used as the sort key of each day's result.
        /// </summary>
        public int Index { get; set; }
    }

    #endregion
    
    /// <summary>
    /// Builds the events shown for a single day. The same positionIndexes list must be passed on
    /// every call, with calls made in ascending date order, for a quotation to keep its slot across
    /// days. The list is pruned and extended in place. maxIndex is raised only when a new slot is
    /// appended past the current highest one, so it is never lowered here.
    /// </summary>
    internal static List<BPlanGeneral_Evenement> GetEvenements<T>(DateTime day, List<T> allEvents, string defaultColorForPlan, ref List<QuotationPositionIndex> positionIndexes, ref int maxIndex)
        where T : EvenementBaseToList
    {
        var result = new List<BPlanGeneral_Evenement>();
            
        // Materialised once, since it is read again for every detail in the alert checks below.
        var eventsForDate = allEvents.Where( o => day.IsInRange(o.EvenementStartDate, o.EvenementEndDate) ).ToList();
        var dayQuotationIds = eventsForDate.Select( o => o.Id ).ToList();
        // Frees the slots of quotations not active on this day before any new slot is picked, so
        // an event starting today can take the slot of one that has ended. An event missing from
        // any processed day loses its slot and may get a different one when it reappears.
        positionIndexes.RemoveAll( o => !dayQuotationIds.Contains(o.QuotationId) );
            
        foreach (var dayEvent in eventsForDate)
        {
            // Only detail colors that are not blank are kept. With no Details the list is empty,
            // and the constructor still receives defaultColorForPlan.
            var colors = dayEvent.Details?.Where(o => !string.IsNullOrWhiteSpace(o.Color)).Select( o => new String(o.Color!)).ToArray() ?? Array.Empty<string>();
            var  evenement = new BPlanGeneral_Evenement(colors.ToList(), defaultColorForPlan);
            evenement.QuotationId = dayEvent.Id;
            evenement.QuotationNumber = dayEvent.QuotationNumber;
            evenement.QuotationTotalHT = dayEvent.QuotationTotalHT;
            evenement.ManifestationTypeId = dayEvent.ManifestationTypeId;
            evenement.ManifestationType_Intitule = dayEvent.ManifestationType_Intitule;
            evenement.Entete_Delivery = dayEvent.Entete_Delivery;
            evenement.AddressId_Delivery = dayEvent.AddressId_Delivery;
            evenement.Delivery_ZipCode = dayEvent.Delivery_ZipCode;
            evenement.Delivery_City = dayEvent.Delivery_City;
            evenement.CustomerDelivery_Name = dayEvent.CustomerDelivery_Name;
            evenement.CustomerDelivery_CustomerCode = dayEvent.CustomerDelivery_CustomerCode;
                
            // An event that was active on the previous processed day keeps its recorded slot.
            var positionIndex = positionIndexes.FirstOrDefault(o => o.QuotationId == dayEvent.Id);
            if (positionIndex == null)
            {
                var positions = positionIndexes.Select(o => o.Index).ToList();
                // With no slot in use, the first event gets 0 and maxIndex is left unchanged.
                if (!positions.Any())
                {
                    // 1 er 
                    positionIndex = new QuotationPositionIndex() { QuotationId = dayEvent.Id, Index = 0 };
                }
                else
                {
                    var maxAlreadyExitsIndex = positions.Max();
                    // Looks for the lowest unused slot from 0 up to the current highest. Example:
                    // slots 0 and 2 are in use, so the maximum is 2; i = 0 is taken and i = 1 is
                    // free, so the event gets 1.
                    for (var i = 0; i <= maxAlreadyExitsIndex;i++)
                    {
                        if (!positionIndexes.Any(o => o.Index == i))
                        {
                            positionIndex = new QuotationPositionIndex() { QuotationId = dayEvent.Id, Index = i };
                            break;
                        }
                    }

                    // No gap was found, so every slot from 0 to the maximum is in use. Example:
                    // slots 0, 1 and 2 are taken, so the event gets 3, which raises maxIndex from
                    // 2 to 3.
                    if (positionIndex == null)
                    {
                        positionIndex = new QuotationPositionIndex()
                            { QuotationId = dayEvent.Id, Index = maxAlreadyExitsIndex + 1 };
                        if (maxIndex < positionIndex.Index)
                        {
                            maxIndex = positionIndex.Index;
                        }
                    }
                }

                // Recorded at once so that later events on the same day see this slot as taken.
                positionIndexes.Add(positionIndex);
            }

            evenement.PositionIndex = positionIndex.Index;
            evenement.IsPreparation = false;
            // The flag is set only when HasPreparations is true and the date is in Preparations; a
            // non-null list alone is not enough. The two flags below follow the same pattern.
            if (dayEvent.Preparations != null && dayEvent.HasPreparations && dayEvent.Preparations.Contains(day))
            {
                evenement.IsPreparation = true;
            }
                
            evenement.IsMontage = false;
            if (dayEvent.Montages != null && dayEvent.HasMontages && dayEvent.Montages.Contains(day))
            {
                evenement.IsMontage = true;
            }
                
            evenement.IsDemontage = false;
            if (dayEvent.Demontages != null && dayEvent.HasDemontages && dayEvent.Demontages.Contains(day))
            {
                evenement.IsDemontage = true;
            }

            // Exact DateTime equality, including any time part, decides the first and last day
            // markers.
            if (dayEvent.EvenementStartDate == day)
            {
                evenement.IsEvenementDebut = true;
            }
            else
            {
                evenement.IsEvenementDebut = false;
            }
                
            if (dayEvent.EvenementEndDate == day)
            {
                evenement.IsEvenementFin = true;
            }
            else
            {
                evenement.IsEvenementFin = false;
            }
                
            evenement.IsMonday = day.DayOfWeek == DayOfWeek.Monday;

            // The alert is raised if any one of this event's details breaches one of three checks
            // against all events active on the same day, the current event included.
            var hasAlert = false;
            if (dayEvent.Details != null)
            {
                foreach (var eventDetail in dayEvent.Details)
                {
                    if (eventDetail.NomenclatureId != null && eventDetail.NomenclatureTotalQty != null)
                    {
                        // Counts detail rows with the same NomenclatureId, not their quantities.
                        // Example: three active events each have one row for nomenclature 7, and
                        // NomenclatureTotalQty is 2; the count of 3 is greater than 2, so all
                        // three events get the alert.
                        var totalQuantityUseForThisDayAndNomenclature = eventsForDate
                            .Where(o => o.Details != null).SelectMany(o => o.Details!)
                            .Where(o => o.NomenclatureId == eventDetail.NomenclatureId)
                            .Count();
                        if (totalQuantityUseForThisDayAndNomenclature > eventDetail.NomenclatureTotalQty.Value)
                        {
                            hasAlert = true;
                        }
                    }

                    if (eventDetail.KitId != null)
                    {
                        var totalQuantityUseForThisDayAndKit = eventsForDate
                            .Where(o => o.Details != null).SelectMany(o => o.Details!)
                            .Where(o => o.KitId == eventDetail.KitId)
                            .Count();
                        // A kit may appear in only one detail row per day. Two rows with the same
                        // KitId raise the alert, even when both belong to one event.
                        if (totalQuantityUseForThisDayAndKit > 1)
                        {
                            hasAlert = true;
                        }
                    }

                    if (eventDetail.ArticleId != null && eventDetail.Article_StoreTotalQuantity != null)
                    {
                        // Sums Quantity, with null taken as 0. Example: rows of 4 and 5 for one
                        // article with Article_StoreTotalQuantity 8 give 9, which is greater than
                        // 8, so the alert is raised.
                        var toalQuantity = eventsForDate
                            .Where(o => o.Details != null).SelectMany(o => o.Details!)
                            .Where(o => o.ArticleId == eventDetail.ArticleId)
                            .Sum(o => o.Quantity ?? 0);
                        if (toalQuantity > eventDetail.Article_StoreTotalQuantity.Value)
                        {
                            hasAlert = true;
                        }
                    }
                }
            }

            evenement.HasAlert = hasAlert;
            result.Add(evenement);
        }

        // Sorted by slot, but the slots need not be contiguous: a gap left by an ended event stays
        // until another event fills it. Example: slots 0, 1 and 2 are in use and the event at 1
        // ends, so the next day lists slots 0 and 2.
        return result.OrderBy(o => o.PositionIndex).ToList();
    }

    /// <summary>
    /// Fills Evenements on each plan day from a list of EvenementArticleToList, running the same
    /// per-day steps as GetEvenements with one slot list kept across all days. When evenements is
    /// null, maxIndex is 0 and no day is touched.
    /// </summary>
    public static void SetEvenements(List<BPlanGeneral_Day> planDays, List<EvenementArticleToList>? evenements, string defaultColorForPlan, out int maxIndex)
    {
        // An out parameter must be assigned on every path, the null case included.
        maxIndex = 0;
        
        if (evenements != null)
        {
            // Lives for the whole call, so slot assignments carry over between days.
            var positionIndexes = new List<QuotationPositionIndex>();

            // Days are visited by DatePlan without reordering planDays itself. This order matters
            // because the pruning below treats each day as following the one before it.
            foreach (var day in planDays.OrderBy(o => o.DatePlan))
            {
                var events = new List<BPlanGeneral_Evenement>();
            
                // Left as a deferred query, so the filter runs again each time it is enumerated:
                // for the id list, for the loop and for every alert check.
                var eventsForDate = evenements.Where( o => day.DatePlan.IsInRange(o.EvenementStartDate, o.EvenementEndDate));
                var dayQuotationIds = eventsForDate.Select( o => o.Id ).ToList();
                // As in GetEvenements, slots of quotations inactive on this date are freed before
                // any new slot is assigned.
                positionIndexes.RemoveAll( o => !dayQuotationIds.Contains(o.QuotationId) );
                
                foreach (var dayEvent in eventsForDate)
                {
                    var colors = dayEvent.Details?.Where(o => !string.IsNullOrWhiteSpace(o.Color)).Select( o => new String(o.Color!)).ToArray() ?? Array.Empty<string>();
                    var  evenement = new BPlanGeneral_Evenement(colors.ToList(), defaultColorForPlan);
                    evenement.QuotationId = dayEvent.Id;
                    evenement.QuotationNumber = dayEvent.QuotationNumber;
                    evenement.QuotationTotalHT = dayEvent.QuotationTotalHT;
                    evenement.ManifestationTypeId = dayEvent.ManifestationTypeId;
                    evenement.ManifestationType_Intitule = dayEvent.ManifestationType_Intitule;
                    evenement.Entete_Delivery = dayEvent.Entete_Delivery;
                    evenement.AddressId_Delivery = dayEvent.AddressId_Delivery;
                    evenement.Delivery_ZipCode = dayEvent.Delivery_ZipCode;
                    evenement.Delivery_City = dayEvent.Delivery_City;
                    evenement.CustomerDelivery_Name = dayEvent.CustomerDelivery_Name;
                    evenement.CustomerDelivery_CustomerCode = dayEvent.CustomerDelivery_CustomerCode;
                
                    // Slot lookup and assignment follow the same rules as GetEvenements: keep the
                    // existing slot, take the lowest gap, or append.
                    var positionIndex = positionIndexes.FirstOrDefault(o => o.QuotationId == dayEvent.Id);
                    if (positionIndex == null)
                    {
                        var positions = positionIndexes.Select(o => o.Index);
                        if (!positions.Any())
                        {
                            // 1 er 
                            positionIndex = new QuotationPositionIndex() { QuotationId = dayEvent.Id, Index = 0 };
                        }
                        else
                        {
                            var maxAlreadyExitsIndex = positions.Max();
                            for (var i = 0; i <= maxAlreadyExitsIndex;i++)
                            {
                                if (!positionIndexes.Any(o => o.Index == i))
                                {
                                    positionIndex = new QuotationPositionIndex() { QuotationId = dayEvent.Id, Index = i };
                                    break;
                                }
                            }

                            if (positionIndex == null)
                            {
                                positionIndex = new QuotationPositionIndex()
                                    { QuotationId = dayEvent.Id, Index = maxAlreadyExitsIndex + 1 };
                                // maxIndex starts at 0 and moves only on an append. An append is
                                // also the only way a slot above the current highest appears, so
                                // maxIndex ends as the highest slot used on any day.
                                if (maxIndex < positionIndex.Index)
                                {
                                    maxIndex = positionIndex.Index;
                                }
                            }
                        }

                        positionIndexes.Add(positionIndex);
                    }

                    evenement.PositionIndex = positionIndex.Index;
                    evenement.IsPreparation = false;
                    // Only an exact match of day.DatePlan in Preparations sets the flag.
                    if (dayEvent.Preparations != null && dayEvent.HasPreparations && dayEvent.Preparations.Contains(day.DatePlan))
                    {
                        evenement.IsPreparation = true;
                    }
                
                    evenement.IsMontage = false;
                    if (dayEvent.Montages != null && dayEvent.HasMontages && dayEvent.Montages.Contains(day.DatePlan))
                    {
                        evenement.IsMontage = true;
                    }
                
                    evenement.IsDemontage = false;
                    if (dayEvent.Demontages != null && dayEvent.HasDemontages && dayEvent.Demontages.Contains(day.DatePlan))
                    {
                        evenement.IsDemontage = true;
                    }

                    if (dayEvent.EvenementStartDate == day.DatePlan)
                    {
                        evenement.IsEvenementDebut = true;
                    }
                    else
                    {
                        evenement.IsEvenementDebut = false;
                    }
                
                    if (dayEvent.EvenementEndDate == day.DatePlan)
                    {
                        evenement.IsEvenementFin = true;
                    }
                    else
                    {
                        evenement.IsEvenementFin = false;
                    }
                
                    evenement.IsMonday = day.DatePlan.DayOfWeek == DayOfWeek.Monday;

                    var hasAlert = false;
                    if (dayEvent.Details != null)
                    {
                        foreach (var eventDetail in dayEvent.Details)
                        {
                            // The nomenclature and kit checks count matching rows across the day,
                            // while the article check below sums their Quantity.
                            if (eventDetail.NomenclatureId != null && eventDetail.NomenclatureTotalQty != null)
                            {
                                var totalQuantityUseForThisDayAndNomenclature = eventsForDate
                                    .Where(o => o.Details != null).SelectMany(o => o.Details!)
                                    .Where(o => o.NomenclatureId == eventDetail.NomenclatureId)
                                    .Count();
                                if (totalQuantityUseForThisDayAndNomenclature > eventDetail.NomenclatureTotalQty.Value)
                                {
                                    hasAlert = true;
                                }
                            }

                            if (eventDetail.KitId != null)
                            {
                                // Example: events A and B both list kit 12 on this date, so the
                                // count is 2 and both get the alert.
                                var totalQuantityUseForThisDayAndKit = eventsForDate
                                    .Where(o => o.Details != null).SelectMany(o => o.Details!)
                                    .Where(o => o.KitId == eventDetail.KitId)
                                    .Count();
                                if (totalQuantityUseForThisDayAndKit > 1)
                                {
                                    hasAlert = true;
                                }
                            }

                            if (eventDetail.ArticleId != null && eventDetail.Article_StoreTotalQuantity != null)
                            {
                                // An article row with no Article_StoreTotalQuantity is not checked
                                // itself, yet its Quantity still counts toward the total of
                                // another row for the same article.
                                var toalQuantity = eventsForDate
                                    .Where(o => o.Details != null).SelectMany(o => o.Details!)
                                    .Where(o => o.ArticleId == eventDetail.ArticleId)
                                    .Sum(o => o.Quantity ?? 0);
                                if (toalQuantity > eventDetail.Article_StoreTotalQuantity.Value)
                                {
                                    hasAlert = true;
                                }
                            }
                        }
                    }
                    evenement.HasAlert = hasAlert;
                    events.Add(evenement);
                }

                // Replaces the day's Evenements with a new list sorted by slot. A plan day with no
                // active event gets an empty list.
                events = events.OrderBy(o => o.PositionIndex).ToList();
                day.Evenements = events;
            }
        }
    }

    /// <summary>
    /// Same steps as the overload above, for EvenementToList items. Only the element type differs,
    /// and the slot list is again local to one call, so slots do not carry over between calls.
    /// </summary>
    public static void SetEvenements(List<BPlanGeneral_Day> planDays, List<EvenementToList>? evenements, string defaultColorForPlan, out int maxIndex)
    {
        maxIndex = 0;
        
        if (evenements != null)
        {
            // Slot state starts empty on each call, so the first processed day assigns from 0.
            var positionIndexes = new List<QuotationPositionIndex>();

            foreach (var day in planDays.OrderBy(o => o.DatePlan))
            {
                var events = new List<BPlanGeneral_Evenement>();
            
                // Deferred as above, so the filter runs again each time eventsForDate is
                // enumerated.
                var eventsForDate = evenements.Where( o => day.DatePlan.IsInRange(o.EvenementStartDate, o.EvenementEndDate));
                var dayQuotationIds = eventsForDate.Select( o => o.Id ).ToList();
                positionIndexes.RemoveAll( o => !dayQuotationIds.Contains(o.QuotationId) );
                
                foreach (var dayEvent in eventsForDate)
                {
                    var colors = dayEvent.Details?.Where(o => !string.IsNullOrWhiteSpace(o.Color)).Select( o => new String(o.Color!)).ToArray() ?? Array.Empty<string>();
                    var  evenement = new BPlanGeneral_Evenement(colors.ToList(), defaultColorForPlan);
                    evenement.QuotationId = dayEvent.Id;
                    evenement.QuotationNumber = dayEvent.QuotationNumber;
                    evenement.QuotationTotalHT = dayEvent.QuotationTotalHT;
                    evenement.ManifestationTypeId = dayEvent.ManifestationTypeId;
                    evenement.ManifestationType_Intitule = dayEvent.ManifestationType_Intitule;
                    evenement.Entete_Delivery = dayEvent.Entete_Delivery;
                    evenement.AddressId_Delivery = dayEvent.AddressId_Delivery;
                    evenement.Delivery_ZipCode = dayEvent.Delivery_ZipCode;
                    evenement.Delivery_City = dayEvent.Delivery_City;
                    evenement.CustomerDelivery_Name = dayEvent.CustomerDelivery_Name;
                    evenement.CustomerDelivery_CustomerCode = dayEvent.CustomerDelivery_CustomerCode;
                
                    // An event keeps its slot only if it was also active on the previous day
                    // processed in this call.
                    var positionIndex = positionIndexes.FirstOrDefault(o => o.QuotationId == dayEvent.Id);
                    if (positionIndex == null)
                    {
                        var positions = positionIndexes.Select(o => o.Index);
                        if (!positions.Any())
                        {
                            // 1 er 
                            positionIndex = new QuotationPositionIndex() { QuotationId = dayEvent.Id, Index = 0 };
                        }
                        else
                        {
                            var maxAlreadyExitsIndex = positions.Max();
                            // Example: the event at slot 0 has ended while slots 1 and 2 are still
                            // held; i = 0 is free, so the new event takes 0.
                            for (var i = 0; i <= maxAlreadyExitsIndex;i++)
                            {
                                if (!positionIndexes.Any(o => o.Index == i))
                                {
                                    positionIndex = new QuotationPositionIndex() { QuotationId = dayEvent.Id, Index = i };
                                    break;
                                }
                            }

                            if (positionIndex == null)
                            {
                                positionIndex = new QuotationPositionIndex()
                                    { QuotationId = dayEvent.Id, Index = maxAlreadyExitsIndex + 1 };
                                if (maxIndex < positionIndex.Index)
                                {
                                    maxIndex = positionIndex.Index;
                                }
                            }
                        }

                        positionIndexes.Add(positionIndex);
                    }

                    evenement.PositionIndex = positionIndex.Index;
                    evenement.IsPreparation = false;
                    if (dayEvent.Preparations != null && dayEvent.HasPreparations && dayEvent.Preparations.Contains(day.DatePlan))
                    {
                        evenement.IsPreparation = true;
                    }
                
                    evenement.IsMontage = false;
                    if (dayEvent.Montages != null && dayEvent.HasMontages && dayEvent.Montages.Contains(day.DatePlan))
                    {
                        evenement.IsMontage = true;
                    }
                
                    evenement.IsDemontage = false;
                    if (dayEvent.Demontages != null && dayEvent.HasDemontages && dayEvent.Demontages.Contains(day.DatePlan))
                    {
                        evenement.IsDemontage = true;
                    }

                    // Example: an event from the 3rd to the 5th shows IsEvenementDebut on the 3rd,
                    // IsEvenementFin on the 5th and neither on the 4th. A one-day event gets both.
                    if (dayEvent.EvenementStartDate == day.DatePlan)
                    {
                        evenement.IsEvenementDebut = true;
                    }
                    else
                    {
                        evenement.IsEvenementDebut = false;
                    }
                
                    if (dayEvent.EvenementEndDate == day.DatePlan)
                    {
                        evenement.IsEvenementFin = true;
                    }
                    else
                    {
                        evenement.IsEvenementFin = false;
                    }
                
                    evenement.IsMonday = day.DatePlan.DayOfWeek == DayOfWeek.Monday;

                    var hasAlert = false;
                    if (dayEvent.Details != null)
                    {
                        foreach (var eventDetail in dayEvent.Details)
                        {
                            if (eventDetail.NomenclatureId != null && eventDetail.NomenclatureTotalQty != null)
                            {
                                // The current event's own row is counted too, so a
                                // NomenclatureTotalQty of 0 flags any event that uses that
                                // nomenclature.
                                var totalQuantityUseForThisDayAndNomenclature = eventsForDate
                                    .Where(o => o.Details != null).SelectMany(o => o.Details!)
                                    .Where(o => o.NomenclatureId == eventDetail.NomenclatureId)
                                    .Count();
                                if (totalQuantityUseForThisDayAndNomenclature > eventDetail.NomenclatureTotalQty.Value)
                                {
                                    hasAlert = true;
                                }
                            }

                            if (eventDetail.KitId != null)
                            {
                                var totalQuantityUseForThisDayAndKit = eventsForDate
                                    .Where(o => o.Details != null).SelectMany(o => o.Details!)
                                    .Where(o => o.KitId == eventDetail.KitId)
                                    .Count();
                                if (totalQuantityUseForThisDayAndKit > 1)
                                {
                                    hasAlert = true;
                                }
                            }

                            if (eventDetail.ArticleId != null && eventDetail.Article_StoreTotalQuantity != null)
                            {
                                // Example: two events use article 5 with quantities 3 and null,
                                // which gives 3. That total is compared with the
                                // Article_StoreTotalQuantity of each row that has one.
                                var toalQuantity = eventsForDate
                                    .Where(o => o.Details != null).SelectMany(o => o.Details!)
                                    .Where(o => o.ArticleId == eventDetail.ArticleId)
                                    .Sum(o => o.Quantity ?? 0);
                                if (toalQuantity > eventDetail.Article_StoreTotalQuantity.Value)
                                {
                                    hasAlert = true;
                                }
                            }
                        }
                    }
                    evenement.HasAlert = hasAlert;
                    events.Add(evenement);
                }

                // Sorted by slot before assignment, so the day's list is in position order.
                events = events.OrderBy(o => o.PositionIndex).ToList();
                day.Evenements = events;
            }
        }
    }
}
