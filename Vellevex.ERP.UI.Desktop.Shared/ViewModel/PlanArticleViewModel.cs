/*
 * Shows a planning of nomenclatures and kits for a period and lets the user assign kits to them
 * from a dialog. The selected date, the display mode and the quotation-state flags are all stored
 * in BaseFiltersModel. Changing the date or a state flag calls OnFilterChanged. Changing the
 * display mode only reformats the date label until ChangeDisplayModeCommand runs a search.
 * SearchCoreAsync turns the date and mode into a start and end date, sends them with the checked
 * states to the service, and rebuilds PlanArticle and AllKits from the response. After a kit
 * dialog closes with true, the planning is searched again.
 */
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Evenement;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    /// <summary>
    /// Planification des articles : nomenclatures et kits par jour, affectation des kits aux lignes des devis
    /// </summary>
    public partial class PlanArticleViewModel : ListViewModelBase<EvenementArticleToList, PlanArticleViewModelFilters>
    {
        #region Ctor
        public PlanArticleViewModel()
        {
        }

        protected override async Task OnLoadedAsync()
        {
            // The planning is loaded as soon as the view opens, so the user sees the current
            // period without pressing search.
            await this.SearchCommand.ExecuteAsync(null);
        }
        #endregion

        #region Properties
        public override string ViewTitle
        {
            get { return "Planification articles"; }
        }

        public override Geometry ViewGeometry
        {
            get { return ViewModelBase.FindGeometry("CalendarBlankMultiple"); }
        }

        /// <summary>
        /// Set to null at the start of every search and rebuilt only when the service returns a
        /// response, so it stays null if the period can't be computed.
        /// </summary>
        [ObservableProperty]
        private BPlanArticle planArticle;

        /// <summary>
        /// Tous les kits reçus avec le planning (choix proposés à l'affectation)
        /// </summary>
        [ObservableProperty]
        private List<KitToList> allKits;

        /// <summary>
        /// The stored filter date is the single source of truth; this property only wraps it and
        /// raises the notifications the view needs.
        /// </summary>
        public DateTime? SelectedDate
        {
            get => BaseFiltersModel.Filter_SelectedDate;
            set
            {
                // The comparison uses the incoming value before null is replaced, so clearing the
                // date while today is stored still counts as a change.
                var needSearch = BaseFiltersModel.Filter_SelectedDate != value;

                // A cleared date picker falls back to today, so the filter model always holds a
                // concrete date after a set.
                BaseFiltersModel.Filter_SelectedDate = value.HasValue ? value.Value : DateTime.Today;
                OnPropertyChanged(nameof(SelectedDate));
                // The label is derived from the date, so it has to be re-raised whenever the date
                // moves.
                OnPropertyChanged(nameof(SelectedDateDisplay));

                // A search is requested only on a real change, which avoids a server call when the
                // binding writes back the same date.
                if (needSearch)
                    OnFilterChanged();
            }
        }

        /// <summary>
        /// Month mode is tested first, so it wins if several mode flags are true. For 14 March 2024
        /// it gives "mars 2024" in the fr-FR culture; week and work-week modes give the extension's
        /// week label; any other mode gives the short date.
        /// </summary>
        public string SelectedDateDisplay
        {
            get
            {
                if (SelectedDate is not null)
                {
                    if (IsMonthDisplayMode)
                        return SelectedDate.Value.ToString("MMM yyyy");

                    if (IsWeekDisplayMode || IsWorkWeekDisplayMode)
                        return SelectedDate.GetDisplayableWeekNumber();

                    return SelectedDate.Value.ToString("d");
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// None of the display-mode setters requests a search. They re-raise SelectedDate and
        /// SelectedDateDisplay so the label switches format at once, and the period is reloaded
        /// only through ChangeDisplayModeCommand.
        /// </summary>
        public bool IsWeekDisplayMode
        {
            get => BaseFiltersModel.IsWeekDisplayMode;
            set
            {
                BaseFiltersModel.IsWeekDisplayMode = value;
                OnPropertyChanged(nameof(IsWeekDisplayMode));
                OnPropertyChanged(nameof(SelectedDate));
                OnPropertyChanged(nameof(SelectedDateDisplay));
            }
        }

        public bool IsWorkWeekDisplayMode
        {
            get => BaseFiltersModel.IsWorkWeekDisplayMode;
            set
            {
                BaseFiltersModel.IsWorkWeekDisplayMode = value;
                OnPropertyChanged(nameof(IsWorkWeekDisplayMode));
                OnPropertyChanged(nameof(SelectedDate));
                OnPropertyChanged(nameof(SelectedDateDisplay));
            }
        }

        public bool IsMonthDisplayMode
        {
            get => BaseFiltersModel.IsMonthDisplayMode;
            set
            {
                BaseFiltersModel.IsMonthDisplayMode = value;
                OnPropertyChanged(nameof(IsMonthDisplayMode));
                OnPropertyChanged(nameof(SelectedDate));
                OnPropertyChanged(nameof(SelectedDateDisplay));
            }
        }

        public bool IsDayDisplayMode
        {
            get => BaseFiltersModel.IsDayDisplayMode;
            set
            {
                BaseFiltersModel.IsDayDisplayMode = value;
                OnPropertyChanged(nameof(IsDayDisplayMode));
                OnPropertyChanged(nameof(SelectedDate));
                OnPropertyChanged(nameof(SelectedDateDisplay));
            }
        }

        /// <summary>
        /// Each state flag adds or removes one QuotationState in the list SearchCoreAsync sends. A
        /// search is requested only when the flag really changes.
        /// </summary>
        public bool IsStateComposing
        {
            get => BaseFiltersModel.IsStateComposing;
            set
            {
                var needSearch = BaseFiltersModel.IsStateComposing != value;

                BaseFiltersModel.IsStateComposing = value;
                OnPropertyChanged(nameof(IsStateComposing));

                if (needSearch)
                    OnFilterChanged();
            }
        }

        public bool IsStateSent
        {
            get => BaseFiltersModel.IsStateSent;
            set
            {
                var needSearch = BaseFiltersModel.IsStateSent != value;

                BaseFiltersModel.IsStateSent = value;
                OnPropertyChanged(nameof(IsStateSent));

                if (needSearch)
                    OnFilterChanged();
            }
        }

        public bool IsStateAccepted
        {
            get => BaseFiltersModel.IsStateAccepted;
            set
            {
                var needSearch = BaseFiltersModel.IsStateAccepted != value;

                BaseFiltersModel.IsStateAccepted = value;
                OnPropertyChanged(nameof(IsStateAccepted));

                if (needSearch)
                    OnFilterChanged();
            }
        }

        public bool IsStateInvoiced
        {
            get => BaseFiltersModel.IsStateInvoiced;
            set
            {
                var needSearch = BaseFiltersModel.IsStateInvoiced != value;

                BaseFiltersModel.IsStateInvoiced = value;
                OnPropertyChanged(nameof(IsStateInvoiced));

                if (needSearch)
                    OnFilterChanged();
            }
        }

        public bool IsStateTerminated
        {
            get => BaseFiltersModel.IsStateTerminated;
            set
            {
                var needSearch = BaseFiltersModel.IsStateTerminated != value;

                BaseFiltersModel.IsStateTerminated = value;
                OnPropertyChanged(nameof(IsStateTerminated));

                if (needSearch)
                    OnFilterChanged();
            }
        }

        public bool IsStateRefused
        {
            get => BaseFiltersModel.IsStateRefused;
            set
            {
                var needSearch = BaseFiltersModel.IsStateRefused != value;

                BaseFiltersModel.IsStateRefused = value;
                OnPropertyChanged(nameof(IsStateRefused));

                if (needSearch)
                    OnFilterChanged();
            }
        }

        public bool IsStateCancelled
        {
            get => BaseFiltersModel.IsStateCancelled;
            set
            {
                var needSearch = BaseFiltersModel.IsStateCancelled != value;

                BaseFiltersModel.IsStateCancelled = value;
                OnPropertyChanged(nameof(IsStateCancelled));

                if (needSearch)
                    OnFilterChanged();
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Wraps the date extension so SearchCoreAsync gets the start and end of the displayed
        /// month, week, work week or day from the four mode flags.
        /// </summary>
        private void GetPeriod(out DateTime? startDate, out DateTime? endDate)
        {
            startDate = null;
            endDate = null;

            // With no date, a change notification is raised without assigning a value, and the
            // extension still receives the null date. SearchCoreAsync then searches only if both
            // bounds came back.
            if (!SelectedDate.HasValue)
                OnPropertyChanged(nameof(SelectedDate));

            SelectedDate.GetPeriod(IsMonthDisplayMode, IsWeekDisplayMode, IsWorkWeekDisplayMode, IsDayDisplayMode, out startDate, out endDate);
        }

        protected override async Task<object?> RefreshCoreAsync()
        {
            // Refresh loads nothing of its own; all planning data comes from SearchCoreAsync.
            return await Task.FromResult(Task.CompletedTask);
        }

        [RelayCommand]
        private void ChangeDisplayMode()
        {
            // Execute starts the asynchronous search without awaiting it, so the command returns
            // before the new period is loaded.
            SearchCommand.Execute(null);
        }

        [RelayCommand]
        private void PreviousPeriod()
        {
            this.ChangePeriod(-1);
        }

        [RelayCommand]
        private void NextPeriod()
        {
            this.ChangePeriod(1);
        }

        /// <summary>
        /// No sort choices are offered, because the planning is laid out by day rather than as a
        /// sortable list.
        /// </summary>
        public override IReadOnlyList<SortMemberValue> SortMembers => Array.Empty<SortMemberValue>();

        /// <summary>
        /// Avance ou recule d'un mois, d'une semaine ou d'un jour selon le mode d'affichage
        /// </summary>
        internal void ChangePeriod(int step)
        {
            // Without a date there is nothing to move from, so the call is ignored.
            if (!SelectedDate.HasValue)
                return;

            // Each branch assigns SelectedDate, so its setter detects the change and requests a
            // new search. If no mode flag is true, the date doesn't move.
            if (IsMonthDisplayMode)
            {
                // AddMonths clamps to the end of the month: 31 January plus one step gives 29
                // February 2024.
                SelectedDate = SelectedDate.Value.AddMonths(step);
            }
            else if (IsWeekDisplayMode || IsWorkWeekDisplayMode)
            {
                // Week and work-week modes both move by whole weeks: step -1 from Wednesday 13
                // March gives Wednesday 6 March.
                SelectedDate = SelectedDate.Value.AddDays(step * 7);
            }
            else if (IsDayDisplayMode)
            {
                SelectedDate = SelectedDate.Value.AddDays(step);
            }
        }
        #endregion

        #region Commands
        // Le planning ne s'ajoute, ne s'édite ni ne se supprime : les kits s'affectent par les commandes ci-dessous
        protected override Task AddAsync()
        {
            // Each of the three overrides returns an already completed task, so the base commands
            // do nothing here.
            return Task.CompletedTask;
        }

        protected override Task EditAsync(EvenementArticleToList obj)
        {
            return Task.CompletedTask;
        }

        protected override Task DeleteAsync(EvenementArticleToList obj)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Selecting a row changes no totals or commands in this view.
        /// </summary>
        protected override void OnSelectionChanged()
        {
        }
        #endregion

        #region Services
        public override async Task<BaseSearchResponse<EvenementArticleToList>> SearchCoreAsync()
        {
            // Cleared before the request, so the old planning doesn't stay on screen if the new
            // period or response is missing.
            PlanArticle = null;
            PlanArticleSearchResponse? response = null;

            // Récupérer la période affichée
            GetPeriod(out DateTime? startDate, out DateTime? endDate);
            // Both bounds are needed for the request. Otherwise response stays null and that null
            // is returned.
            if (startDate.HasValue && endDate.HasValue)
            {
                // The list follows the flags in a fixed order. If no flag is checked, an empty
                // list is sent as it is.
                List<QuotationState> states = new List<QuotationState>();

                if (IsStateComposing)
                    states.Add(QuotationState.Composing);

                if (IsStateSent)
                    states.Add(QuotationState.Sent);

                if (IsStateAccepted)
                    states.Add(QuotationState.Accepted);

                if (IsStateInvoiced)
                    states.Add(QuotationState.Invoiced);

                if (IsStateTerminated)
                    states.Add(QuotationState.Terminated);

                if (IsStateRefused)
                    states.Add(QuotationState.Refused);

                if (IsStateCancelled)
                    states.Add(QuotationState.Cancelled);

                // Recupérer les devis, nomenclatures et kits
                response = await _serviceManager.PlanArticleSearchAsync(startDate.Value, endDate.Value, states);
                if (response is not null)
                {
                    // AllKits falls back to an empty list, so the kit dialogs always get a list
                    // after a response.
                    AllKits = response.Kits ?? new List<KitToList>();
                    // The planning is built from the same period the request used, so its days
                    // match the dates that were searched.
                    PlanArticle = new BPlanArticle(startDate.Value, endDate.Value, response.Nomenclatures, response.Kits, response.Items?.ToList());
                }
            }

            // The same response, whose type the base list accepts, also gives the base its rows.
            return response;
        }
        #endregion

        #region Custom Commands
        [RelayCommand]
        private async Task SelectKitForNomenclatureDayAsync(BPlanArticle_NomenclatureDay nomenclatureDay)
        {
            // A command fired without a bound day does nothing.
            if (nomenclatureDay is null)
                return;

            // La sélection s'ouvre en dialogue : le planning est relu après un enregistrement
            var result = await ShowAsDialogAsync<PlanArticleKitSelectionView>(new PlanArticleKitSelectionViewModel(nomenclatureDay, AllKits ?? new List<KitToList>()));
            // The dialog returns a nullable bool. Only an explicit true triggers a new search, so
            // closing or cancelling leaves the planning unchanged.
            if (result is true)
                await SearchAsync();
        }

        [RelayCommand]
        private async Task SelectKitForKitDayAsync(BPlanArticle_KitDay kitDay)
        {
            // Same flow as the nomenclature version, but the dialog receives a kit day. AllKits
            // may still be null if no search has returned yet, hence the empty fallback.
            if (kitDay is null)
                return;

            // La sélection s'ouvre en dialogue : le planning est relu après un enregistrement
            var result = await ShowAsDialogAsync<PlanArticleKitSelectionView>(new PlanArticleKitSelectionViewModel(kitDay, AllKits ?? new List<KitToList>()));
            if (result is true)
                await SearchAsync();
        }
        #endregion
    }
}
