using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model
{
    /// <summary>
    /// One nomenclature row cell for one day. It holds events planned on a kit, events naming only
    /// the nomenclature, and the display state and kit conflict level derived from them.
    /// </summary>
    public class BPlanArticle_NomenclatureDay : BObjectWithId
    {
        public BPlanArticle_NomenclatureDay()
        {
            UnplanifiedEvents = new List<EvenementArticleToList>();
            PlanifiedEvents = new List<EvenementArticleToList>();   
        }
        public BPlanArticle_NomenclatureDay(BPlanArticle_Day articleDay)
        {
            UnplanifiedEvents = new List<EvenementArticleToList>();
            PlanifiedEvents = new List<EvenementArticleToList>();
            Date = articleDay.DatePlan;
            IsWeekEnd = articleDay.IsWeekEnd;
        }

        public DateTime? Date { get; set; }
        public bool IsWeekEnd { get; set; }

        /// <summary>
        /// Unplanned events take priority over planned ones, ranked Accepted, then Sent, then
        /// Composition. If unplanned events exist but none is in those states, the result falls
        /// through to the planned check.
        /// </summary>
        public NomenclatureDayState DayState
        {
            get
            {
                if (UnplanifiedEvents != null && UnplanifiedEvents.Any())
                {
                    if (UnplanifiedEvents.Where(o => o.State == QuotationState.Accepted).Any())
                        return NomenclatureDayState.unplanifiedAcceptedQuotations;

                    if (UnplanifiedEvents.Where(o => o.State == QuotationState.Sent).Any())
                        return NomenclatureDayState.unplanifiedSentQuotations;

                    if (UnplanifiedEvents.Where(o => o.State == QuotationState.Composition).Any())
                        return NomenclatureDayState.unplanifiedCompositionQuotations;
                }
                if (HasPlanifiedEvents)
                    return NomenclatureDayState.fullyPlanified;

                return NomenclatureDayState.noPlanification;
            }
        }


        public List<EvenementArticleToList> PlanifiedEvents { get; set; }
        public bool HasPlanifiedEvents
        {
            get
            {
                if (PlanifiedEvents != null && PlanifiedEvents.Any())
                {
                    return true;
                }
                return false;
            }
        }
        public List<EvenementArticleToList> UnplanifiedEvents { get; set; }
        public bool HasUnplanifiedEvents
        {
            get
            {
                if(UnplanifiedEvents != null && UnplanifiedEvents.Any())
                {
                    return true;
                }
                return false;
            }
        }

        public KitPlanificationConflict KitPlanificationConflicts { get; set; }

        /// <summary>
        /// Call this only after both event lists are filled. The result is stored rather than
        /// recomputed, so any later change to the lists needs another call.
        /// </summary>
        public void CheckKitPlanificationConflicts(List<BPlanArticle_Kit> nomenclatureKits)
        {
            if(nomenclatureKits != null)
            {
                // Kits with ids of 0 or less, such as the placeholder slot, are excluded from
                // availability and sharing checks.
                nomenclatureKits = nomenclatureKits.Where(o => o.KitId > 0).ToList();
            }
            //on regarde si des evenements plannifiés utilisent des kits
            KitPlanificationConflict conflictResult = KitPlanificationConflict.noConflict;
            if (PlanifiedEvents != null && PlanifiedEvents.Any())
            {
                // Holds one entry per planned detail that names a kit. An event with two details
                // on the same kit adds two entries.
                List<EvenementForKitConflicts> eventsForConflicts = new List<EvenementForKitConflicts>();
                foreach (EvenementArticleToList evenement in PlanifiedEvents)
                {
                    if (evenement.Details!= null)
                    {
                        foreach (EvenementDetailToList detail in evenement.Details)
                        {
                            if (detail.KitId.HasValue)
                            {
                                eventsForConflicts.Add(new EvenementForKitConflicts()
                                {
                                    QuotationId = detail.QuotationId,
                                    State = evenement.State,
                                    KitId = detail.KitId.Value,
                                });
                            }                            
                        }                        
                    }
                }

                //on regarde si il reste des kits dispo pour les evenements non planifiés
                IEnumerable<int> allUsedKitsIds = eventsForConflicts.Select(o => o.KitId).Distinct();
                if(UnplanifiedEvents != null && UnplanifiedEvents.Any())
                {
                    bool anyMissingKit = true;
                    
                    // && binds tighter than ||, so this reads: there are no kits, or every
                    // remaining kit is used by some planned event. An empty list after filtering
                    // also counts as every kit used. For example, with kits 3 and 5 both used, no
                    // kit is free; if kit 5 were unused, this check would add no conflict.
                    if (nomenclatureKits == null
                        || allUsedKitsIds != null 
                        && !nomenclatureKits.Any(o => !allUsedKitsIds.Contains(o.KitId)))
                    {
                        anyMissingKit = false;
                    };
                    // A false anyMissingKit means no kit is left for the unplanned events. The
                    // level follows the highest unplanned state present.
                    if (!anyMissingKit)
                    {
                        //s'il y en à un qui est accepté on retourne un message fort
                        if (UnplanifiedEvents.Any(o => o.State == QuotationState.Accepted))
                        {
                            conflictResult = KitPlanificationConflict.ConflictAcceptedNoKitAvailable;
                        }
                        //sinon s'il y en à un en etat envoyé, on retourne un message moyen
                        else if ( UnplanifiedEvents.Any(o => o.State == QuotationState.Sent))
                        {
                            conflictResult = KitPlanificationConflict.ConflictSentNoKitAvailable;
                        }
                        //sinon on retourne un message discret
                        else
                        {
                            conflictResult = KitPlanificationConflict.ConflictCompositionNoKitAvailable;
                        }

                    }
                }

                // Kit sharing is checked only when no availability conflict was found.
                if (conflictResult == KitPlanificationConflict.noConflict && allUsedKitsIds != null && allUsedKitsIds.Any())
                {
                    //ensuite on renvoi le message en fonction de l'état des événements qui utilisent le kit
                    foreach (int kitId in allUsedKitsIds)
                    {
                        List<EvenementForKitConflicts> evenementsForConflicts = eventsForConflicts.Where(o=>o.KitId == kitId).ToList();
                        // Only kits used by more than one planned detail are considered.
                        if (evenementsForConflicts.Count > 1)
                        {
                            //pour chaque kit, on vérifie le nombre d'événement qui partagent le meme kit et on retourne le conflit le plus urgent.
                            // 1 - on regarde le nombre d'évenements partageant le kit en etat accepté, si > 1 on affiche le message fort
                            if (evenementsForConflicts.Where(o => o.State == QuotationState.Accepted).Count() > 1)
                            {
                                // Once ConflictAccepted is set, no later kit lowers it, and
                                // ConflictSent is replaced only by ConflictAccepted. The result is
                                // the most urgent level across all kits.
                                conflictResult = KitPlanificationConflict.ConflictAccepted;
                            }
                            // 2 - puis on regarde le nb d'evenement qui partage le kit en état envoyé ou acceptés, si > 1, on affiche le message moyen
                            else if (evenementsForConflicts.Where(o => o.State == QuotationState.Accepted || o.State == QuotationState.Sent).Count() > 1)
                            {
                                if(conflictResult != KitPlanificationConflict.ConflictAccepted)
                                    conflictResult = KitPlanificationConflict.ConflictSent;
                            }
                            // 3 - sinon on affiche le message discret (partage kit, mais dev en état composition)
                            else if(conflictResult != KitPlanificationConflict.ConflictAccepted && conflictResult != KitPlanificationConflict.ConflictSent)
                            {
                                conflictResult = KitPlanificationConflict.ConflictComposition;
                            }
                            
                        }
                    }
                }
                
            }
            //sinon
            //on regarde si de nouveaux kits sont dispo sur cette nomenclature
            else if (UnplanifiedEvents != null && UnplanifiedEvents.Any())
            {
                bool anyMissingKit = true;
                // With no planned events, any remaining kit means a free kit exists and there is
                // no conflict. With no kit, every unplanned event lacks one.
                if (nomenclatureKits == null
                    || !nomenclatureKits.Any())
                {
                    anyMissingKit = false;
                };
                if (!anyMissingKit)
                {
                    //s'il y en à un qui est accepté on retourne un message fort
                    if (UnplanifiedEvents.Any(o => o.State == QuotationState.Accepted))
                    {
                        conflictResult = KitPlanificationConflict.ConflictAcceptedNoKitAvailable;
                    }
                    //sinon s'il y en à un en etat envoyé, on retourne un message moyen
                    else if (UnplanifiedEvents.Any(o => o.State == QuotationState.Sent))
                    {
                        conflictResult = KitPlanificationConflict.ConflictSentNoKitAvailable;
                    }
                    //sinon on retourne un message discret
                    else
                    {
                        conflictResult = KitPlanificationConflict.ConflictCompositionNoKitAvailable;
                    }

                }
            }
            KitPlanificationConflicts = conflictResult;
        }

        private class EvenementForKitConflicts
        {
            public int? QuotationId { get; set; }
            public QuotationState? State { get; set; }
            public int KitId { get; set; }
        }
    }
    
}
