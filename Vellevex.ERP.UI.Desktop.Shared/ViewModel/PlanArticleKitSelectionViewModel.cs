/*
 * Lets the user assign kits to event detail lines and send those choices to the matching quotation
 * lines. The view model is built from either a nomenclature day or a kit day; the other source
 * stays null, and the refresh picks its branch by which one is set. Loading runs the refresh,
 * which fills PlanArticleEvents with one entry per event. Each detail in an entry gets a kit list
 * filtered by its effective nomenclature, with an unassigned placeholder (Id -1) in front.
 * ChangeNomenclature can move a detail to an alternate nomenclature and rebuild its kit list, and
 * saving sends each changed detail to the service, turning the placeholder back into no kit.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class PlanArticleKitSelectionViewModel : FormViewModelBase<BPlanArticle_NomenclatureDay>
    {
        /// <summary>
        /// Full kit catalogue passed in by the caller; each detail's kit list is a filtered copy of
        /// it, matched on the kit's Nomenclature.Id, so kits without a nomenclature are never
        /// offered.
        /// </summary>
        [ObservableProperty]
        List<KitToList> allKits;

        /// <summary>
        /// Only one of NomenclatureDay and KitDay is set, depending on the constructor used;
        /// RefreshCoreAsync tests NomenclatureDay first.
        /// </summary>
        [ObservableProperty]
        BPlanArticle_NomenclatureDay nomenclatureDay;

        [ObservableProperty]
        BPlanArticle_KitDay kitDay;

        public PlanArticleKitSelectionViewModel(BPlanArticle_NomenclatureDay item, List<KitToList> allKits)
        {
            NomenclatureDay = item;

            AllKits = allKits;
        }

        public PlanArticleKitSelectionViewModel(BPlanArticle_KitDay item, List<KitToList> allKits)
        {
            KitDay = item;

            AllKits = allKits;
        }

        public override string ViewTitle
        {
            get { return "Affectation des kits"; }
        }

        public override Geometry ViewGeometry
        {
            get { return ViewModelBase.FindGeometry("CursorDefaultClick"); }
        }

        /// <summary>
        /// Replaced as a whole on each refresh rather than edited in place, so SetProperty raises
        /// one change notification for the new list.
        /// </summary>
        List<BPlanArticle_EventToAffect> planArticleEvents;
        public List<BPlanArticle_EventToAffect> PlanArticleEvents
        {
            get => planArticleEvents;
            set => SetProperty(ref planArticleEvents, value);
        }

        /// <summary>
        /// Builds the list when the view loads; until this refresh finishes, PlanArticleEvents is
        /// null.
        /// </summary>
        protected override async Task OnLoadedAsync()
        {
            await RefreshCommand.ExecuteAsync(null);
        }

        protected override async Task OnUnloadedAsync()
        {
            await Task.FromResult(Task.CompletedTask);
        }

        private void AccountStore_OnSelectedSiteChanged()
        {
            RefreshCommand.Execute(null);
        }

        protected override async Task<object> RefreshCoreAsync()
        {
            // One placeholder instance is shared by every kit list built in this refresh, so the
            // default at the end selects the same object that sits at the head of each list.
            KitToList nonAffecteKit = new KitToList() { Id = -1, Name = "Non affecté" };

            if (NomenclatureDay != null)
            {
                List<BPlanArticle_EventToAffect> planArticleEvents = new List<BPlanArticle_EventToAffect>();

                foreach (EvenementArticleToList unplanifiedEvent in NomenclatureDay.UnplanifiedEvents)
                {
                    if (unplanifiedEvent.Details != null)
                    {
                        // An event is kept only if at least one of its details has a nomenclature
                        // but no kit yet; the loop below keeps only those details.
                        if (unplanifiedEvent.Details.Any(o => o.NomenclatureId.HasValue && !o.KitId.HasValue))
                        {
                            BPlanArticle_EventToAffect calcEventDay = new BPlanArticle_EventToAffect(unplanifiedEvent);

                            foreach (EvenementDetailToList eventDetail in unplanifiedEvent.Details.Where(o => o.NomenclatureId.HasValue && !o.KitId.HasValue))
                            {
                                // The filter uses the alternate nomenclature when there is one.
                                // For example, a detail with NomenclatureId 5 and
                                // AlternateNomenclatureId 8 is offered kits whose Nomenclature.Id
                                // is 8. If AllKits is null, Kits stays null and no placeholder is
                                // added.
                                BPlanArticle_EventDetailToAffect planArticleEventAffect = new BPlanArticle_EventDetailToAffect(eventDetail)
                                {
                                    Kits = AllKits?.Where(o => o.Nomenclature != null && o.Nomenclature.Id == (eventDetail.AlternateNomenclatureId ?? eventDetail.NomenclatureId)).ToList()
                                };

                                if (planArticleEventAffect.Kits != null)
                                {
                                    // ToList produced a new list, so inserting the placeholder
                                    // here leaves AllKits unchanged. With kits A and B, the list
                                    // becomes [Non affecté, A, B].
                                    planArticleEventAffect.Kits.Insert(0, nonAffecteKit);
                                }

                                calcEventDay.Details.Add(planArticleEventAffect);
                            }

                            planArticleEvents.Add(calcEventDay);
                        }
                    }
                }

                PlanArticleEvents = planArticleEvents;
            }
            else if (KitDay != null)
            {
                List<BPlanArticle_EventToAffect> planArticleEvents = new List<BPlanArticle_EventToAffect>();

                if (KitDay.Evenement != null)
                {
                    BPlanArticle_EventToAffect calcPlanEvent = new BPlanArticle_EventToAffect(KitDay.Evenement);

                    if (KitDay.Evenement.Details != null)
                    {
                        // Only details already using this day's kit are listed. If KitDay.KitId is
                        // null, no detail matches, but the event is still added with an empty
                        // detail list.
                        foreach (EvenementDetailToList eventDetail in KitDay.Evenement.Details.Where(o => o.KitId.HasValue && o.KitId == KitDay.KitId))
                        {
                            BPlanArticle_EventDetailToAffect eventDetailToAffect = new BPlanArticle_EventDetailToAffect(eventDetail)
                            {
                                Kits = AllKits?.Where(o => o.Nomenclature != null && o.Nomenclature.Id == (eventDetail.AlternateNomenclatureId ?? eventDetail.NomenclatureId)).ToList()
                            };

                            if (eventDetailToAffect.Kits != null)
                            {
                                eventDetailToAffect.Kits.Insert(0, nonAffecteKit);
                                // Preselects the kit the detail started with; if that kit is not
                                // in the filtered list, SelectedKit stays null and falls back to
                                // the placeholder below.
                                eventDetailToAffect.SelectedKit = eventDetailToAffect.Kits.FirstOrDefault(o => o.Id == eventDetailToAffect.InitialySelectedKitId);
                            }

                            calcPlanEvent.Details.Add(eventDetailToAffect);
                        }
                    }

                    planArticleEvents.Add(calcPlanEvent);
                }

                PlanArticleEvents = planArticleEvents;
            }

            // Gives every detail that still has no selection the shared placeholder. In the
            // nomenclature branch this covers all details.
            if (PlanArticleEvents != null)
            {
                foreach (BPlanArticle_EventToAffect eventDay in PlanArticleEvents)
                {
                    if (eventDay.Details != null)
                    {
                        foreach (BPlanArticle_EventDetailToAffect detail in eventDay.Details)
                        {
                            if (detail.SelectedKit == null)
                            {
                                detail.SelectedKit = nonAffecteKit;
                            }
                        }
                    }
                }
            }

            return await Task.FromResult(Task.CompletedTask);
        }

        /// <summary>
        /// The toolkit generates ChangeDisplayModeCommand from this method; running it rebuilds
        /// every entry from NomenclatureDay or KitDay.
        /// </summary>
        [RelayCommand]
        private void ChangeDisplayMode()
        {
            RefreshCommand.Execute(null);
        }

        AsyncRelayCommand<BPlanArticle_EventDetailToAffect> changeNomenclatureCommand;
        /// <summary>
        /// Created on first access and reused afterwards; CanChangeNomenclature returns true, so
        /// the command is always enabled.
        /// </summary>
        public AsyncRelayCommand<BPlanArticle_EventDetailToAffect> ChangeNomenclatureCommand => changeNomenclatureCommand ?? (changeNomenclatureCommand = new AsyncRelayCommand<BPlanArticle_EventDetailToAffect>(ChangeNomenclature, CanChangeNomenclature));

        private bool CanChangeNomenclature(BPlanArticle_EventDetailToAffect eventDetail)
        {
            return true;
        }

        /// <summary>
        /// Lets the user pick a nomenclature for one detail, then updates its alternate
        /// nomenclature and kit list. A null detail, or one not found in any event, does nothing.
        /// </summary>
        public async Task ChangeNomenclature(BPlanArticle_EventDetailToAffect eventDetail)
        {
            if (eventDetail != null)
            {
                // Collects the start and end dates of the events containing this detail, so the
                // dialog gets the earliest start and the latest end. Min and Max skip null dates.
                List<System.DateTime?> eventDates = PlanArticleEvents?.Where(o => o.Details.Contains(eventDetail))?.Select(o => o.EvenementDebut)?.Distinct()?.ToList();
                List<System.DateTime?> eventEndDates = PlanArticleEvents?.Where(o => o.Details.Contains(eventDetail))?.Select(o => o.EvenementFin)?.Distinct()?.ToList();

                if (eventDates != null && eventDates.Count > 0 && eventEndDates != null && eventEndDates.Count > 0)
                {
                    var value = await ShowAsDialogAsync<NomenclatureSelectView>(new NomenclatureSelectViewModel(null, eventDates.Min(), eventEndDates.Max()));

                    // If the dialog returns anything other than a list holding a
                    // NomenclatureToList, the detail is left unchanged.
                    if (value is List<object> results)
                    {
                        NomenclatureToList selectedNomenclature = results.OfType<NomenclatureToList>().FirstOrDefault();

                        if (selectedNomenclature != null)
                        {
                            // Picking the detail's own nomenclature clears the alternate one;
                            // picking any other stores it as the alternate, and kits are then
                            // filtered on that id.
                            if (selectedNomenclature.Id == eventDetail.NomenclatureId)
                            {
                                eventDetail.AlternateNomenclatureId = null;
                                eventDetail.AlternateNomenclature_Name = null;
                                eventDetail.AlternateNomenclature_Color = null;

                                eventDetail.Kits = AllKits?.Where(o => o.Nomenclature != null && o.Nomenclature.Id == eventDetail.NomenclatureId).ToList();
                            }
                            else
                            {
                                eventDetail.AlternateNomenclatureId = selectedNomenclature.Id;
                                eventDetail.AlternateNomenclature_Name = selectedNomenclature.Name;
                                eventDetail.AlternateNomenclature_Color = selectedNomenclature.Color;

                                eventDetail.Kits = AllKits?.Where(o => o.Nomenclature != null && o.Nomenclature.Id == eventDetail.AlternateNomenclatureId).ToList();
                            }

                            if (eventDetail.Kits != null)
                            {
                                // The filtered list is copied and given a fresh placeholder. The
                                // selection is reset to that placeholder, so a kit chosen for the
                                // old nomenclature is dropped.
                                List<KitToList> kits = new List<KitToList>(eventDetail.Kits);
                                kits.Insert(0, new KitToList() { Id = -1, Name = "Non affecté" });
                                eventDetail.Kits = kits;
                                eventDetail.SelectedKit = kits[0];
                            }
                        }
                    }
                }
            }
        }

        AsyncRelayCommand<BPlanArticle_EventToAffect> openQuotationCommand;
        public AsyncRelayCommand<BPlanArticle_EventToAffect> OpenQuotationCommand => openQuotationCommand ?? (openQuotationCommand = new AsyncRelayCommand<BPlanArticle_EventToAffect>(OpenQuotation, CanOpenQuotation));

        private bool CanOpenQuotation(BPlanArticle_EventToAffect eventDetail)
        {
            return true;
        }

        /// <summary>
        /// Opens the quotation behind an event in its own window; nothing happens when the event or
        /// its QuotationId is null.
        /// </summary>
        public async Task OpenQuotation(BPlanArticle_EventToAffect eventDetail)
        {
            if (eventDetail != null)
            {
                if (eventDetail.QuotationId != null)
                {
                    QuotationEditViewModel vm = new QuotationEditViewModel(eventDetail.QuotationId, false);

                    await ShowAsWindowAsync<QuotationEditView>(vm);
                }
            }
        }

        /// <summary>
        /// Sends kit changes for every detail tied to a quotation line, and reports success only
        /// when at least one such detail exists.
        /// </summary>
        protected override async Task<Vellevex.ERP.Model.Service.Base.BaseSaveResponse> SaveCoreAsync()
        {
            Result = false;

            if (PlanArticleEvents != null)
            {
                foreach (BPlanArticle_EventDetailToAffect detail in PlanArticleEvents.SelectMany(o => o.Details).Where(o => o.QuotationLineId.HasValue))
                {
                    if (detail != null)
                    {
                        if (detail.QuotationLineId.HasValue)
                        {
                            // A line is sent only if its kit, alternate nomenclature or kit usage
                            // percent differs from its initial value; unchanged lines are skipped.
                            if ((detail.SelectedKit?.Id != detail.InitialySelectedKitId) || (detail.AlternateNomenclatureId != detail.InitialySelectedAlternateNomenclatureId) || (detail.KitUsagePercent != detail.InitialKitUsagePercent))
                            {
                                int? alternateNomenclatureId = detail.AlternateNomenclatureId;
                                int? newKitId = detail.SelectedKit?.Id;

                                // The placeholder id -1 means no kit, so it is sent as null and
                                // the line's kit is cleared.
                                if (newKitId.HasValue && newKitId.Value == -1)
                                {
                                    newKitId = null;
                                }

                                await _serviceManager.QuotationLineSetKitAsync(detail.QuotationLineId.Value, alternateNomenclatureId, newKitId, detail.KitUsagePercent);
                            }

                            // Set for every detail with a quotation line, whether or not it was
                            // sent, so a save with no actual changes still counts as successful.
                            Result = true;
                        }
                    }
                }
            }

            // Returns null when no detail had a quotation line, and an EmptyBaseSaveResponse
            // otherwise.
            if (Result is bool)
            {
                if ((bool)Result == true)
                {
                    return new Vellevex.ERP.Model.Service.Base.EmptyBaseSaveResponse(-1);
                }
            }

            return null;
        }
    }
}
