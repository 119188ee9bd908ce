/*
 * Drives a staff planning screen whose filters (selected date, display mode, quotation states and
 * staff profiles) are stored in BaseFiltersModel. On load it first fetches the staff profiles and
 * then runs SearchCommand. SearchCoreAsync turns the date and display mode into a period, collects
 * the checked states and selected profile ids, calls the plan search service and wraps the answer
 * in a BPlanStaff for the view. Previous and next commands move the date by one month, week or day
 * depending on the mode. Per-day commands open the staff plan editor for one phase, and OpenPlan
 * opens the quotation editor; the add, edit and delete overrides do nothing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.UI.Shared.Model;

using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Staff;
using Vellevex.ERP.Model.Service.Evenement;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions;
using Vellevex.ERP.UI.Shared.Model.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class PlanStaffViewModel : ListViewModelBase<EvenementToList, PlanStaffViewModelFilters>
    {
        #region Ctor
        public PlanStaffViewModel()
        {
            // Created up front so bindings and InitWorkerProfilesAsync always find a collection to
            // fill.
            this.Profiles = new ObservableCollection<SelectableModel<StaffProfileToList>>();
        }

        /// <summary>
        /// Profiles are loaded before the first search because SearchCoreAsync reads the selected
        /// profiles from that collection.
        /// </summary>
        protected override async Task OnLoadedAsync()
        {
            await this.InitWorkerProfilesAsync();

            await this.SearchCommand.ExecuteAsync(null);
        }

        protected override async Task OnUnloadedAsync()
        {
            await Task.FromResult(Task.CompletedTask);
        }
        #endregion

        #region Properties
        public override string ViewTitle
        {
            get { return "Planification ressources"; }
        }

        public override Geometry ViewGeometry
        {
            get { return ViewModelBase.FindGeometry("CalendarAccountOutline"); }
        }

        [ObservableProperty]
        private BPlanStaff planStaff;

        [ObservableProperty]
        ObservableCollection<StaffToList> allStaffs;

        [ObservableProperty]
        private ObservableCollection<SelectableModel<StaffProfileToList>> profiles;

        /// <summary>
        /// Backed by the saved filters rather than a field, so the date lives with the other filter
        /// values.
        /// </summary>
        public DateTime? SelectedDate
        {
            get => BaseFiltersModel.Filter_SelectedDate;
            set
            {
                // The comparison is made against the incoming value before null is replaced by
                // today, so passing null counts as a change whenever a date is stored.
                var needSearch = BaseFiltersModel.Filter_SelectedDate != value;

                BaseFiltersModel.Filter_SelectedDate = value.HasValue ? value.Value : DateTime.Today;
                OnPropertyChanged(nameof(SelectedDate));
                OnPropertyChanged(nameof(SelectedDateDisplay));

                if(needSearch)
                    OnFilterChanged();
            }
        }

        /// <summary>
        /// Month mode is checked first, then either week mode, then the short date pattern is used;
        /// with month and week both set, the month format wins.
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
        /// Switching a display mode only refreshes the date texts and does not start a search;
        /// ChangeDisplayMode runs the search. The mode setters do not clear one another.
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

        /// <summary>
        /// Unlike the other modes, this setter does not refresh SelectedDateDisplay.
        /// </summary>
        public bool IsDayDisplayMode
        {
            get => BaseFiltersModel.IsDayDisplayMode;
            set
            {
                BaseFiltersModel.IsDayDisplayMode = value;
                OnPropertyChanged(nameof(IsDayDisplayMode));
            }
        }

        /// <summary>
        /// Each state flag follows the same pattern: store it, notify, and call OnFilterChanged
        /// only when the value really changed, so setting the same value twice does nothing extra.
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
        /// The period bounds come from the GetPeriod extension on the selected date, using all four
        /// display mode flags.
        /// </summary>
        private void GetPeriod(out DateTime? startDate, out DateTime? endDate)
        {
            startDate = null;
            endDate = null;

            // Only raises a change notification for a missing date; it does not assign one.
            if (!SelectedDate.HasValue)
                OnPropertyChanged(nameof(SelectedDate));

            SelectedDate.GetPeriod(IsMonthDisplayMode, IsWeekDisplayMode, IsWorkWeekDisplayMode, IsDayDisplayMode, out startDate, out endDate);
        }

        /// <summary>
        /// No work is done here; this view loads its data in SearchCoreAsync.
        /// </summary>
        protected override async Task<object?> RefreshCoreAsync()
        {
            return await Task.FromResult(Task.CompletedTask);
        }

        [RelayCommand]
        private void ChangeDisplayMode()
        {
            // Called after the display mode changes so the shown period is reloaded for the new
            // mode.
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
        /// No sort choices are offered for this list.
        /// </summary>
        public override IReadOnlyList<SortMemberValue> SortMembers => Array.Empty<SortMemberValue>();

        /// <summary>
        /// Modes are tested in the order month, week or work week, day; if no mode is set the date
        /// stays as it is. Example: in week mode a step of -1 calls AddDays(-7), and in month mode
        /// a step of 1 calls AddMonths(1). The new date goes through the SelectedDate setter, so a
        /// real change calls OnFilterChanged.
        /// </summary>
        internal void ChangePeriod(int step)
        {
            if (IsMonthDisplayMode)
            {
                SelectedDate = SelectedDate.HasValue ? SelectedDate.Value.AddMonths(step) : null;
            }
            else if (IsWeekDisplayMode || IsWorkWeekDisplayMode)
            {
                SelectedDate = SelectedDate.HasValue ? SelectedDate.Value.AddDays(step * 7) : null;
            }
            else if (IsDayDisplayMode)
            {
                SelectedDate = SelectedDate.HasValue ? SelectedDate.Value.AddDays(step) : null;
            }
        }

        /// <summary>
        /// A null plan is ignored. The quotation is opened for editing, not duplication, and the
        /// callback passed to the window reruns SearchAsync.
        /// </summary>
        [RelayCommand]
        private async Task OpenPlanAsync(BPlanGeneral_Evenement plan)
        {
            if (plan is null)
                return;

            await this.ShowAsWindowAsync<QuotationEditView>(new QuotationEditViewModel(plan.QuotationId, openForDuplicate: false), null, async () =>
            {
                await SearchAsync();
            });
        }
        #endregion

        #region Commands
        protected override Task AddAsync()
        {
            return Task.CompletedTask;
        }

        protected override Task EditAsync(EvenementToList obj)
        {
            return Task.CompletedTask;
        }

        protected override Task DeleteAsync(EvenementToList obj)
        {
            return Task.CompletedTask;
        }

        protected override void OnSelectionChanged()
        {
        }
        #endregion

        #region Services
        public override async Task<BaseSearchResponse<EvenementToList>> SearchCoreAsync()
        {
            // Cleared first so an earlier plan is not left on screen; when no period can be
            // computed it stays null and the method returns null.
            PlanStaff = null;
            PlanStaffSearchResponse? response = null;

            // Récupérer la période affichée
            GetPeriod(out DateTime? startDate, out DateTime? endDate);
            if(startDate.HasValue && endDate.HasValue)
            {
                // One state is added for each checked box; with none checked an empty list is
                // sent.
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

                // Recupérer les devis
                response = await _serviceManager.PlanStaffSearchAsync(startDate.Value, endDate.Value, states, Profiles.Where(o => o.IsSelectedPrimary && o.Id.HasValue).Select(o => o.Id.GetValueOrDefault(-1)).Where(o => o > 0).Distinct().ToArray());
                if (response is not null)
                {
                    // Null collections in the response are replaced by empty ones, so BPlanStaff
                    // never receives null items or staffs; the staff are sorted by FullName.
                    List<EvenementToList> quotations = response.Items?.ToList() ?? new List<EvenementToList>();
                    List<StaffToList> staffs = new List<StaffToList>(response.Staffs?.OrderBy(o => o.FullName).ToArray() ?? Array.Empty<StaffToList>());
                    var staffPlans = response.StaffPlans;

                    // Uses the color of the BorderBrush resource when it is a solid brush,
                    // otherwise a fixed light gray.
                    string color = Application.Current.TryFindResource("BorderBrush") is SolidColorBrush brush ? brush.Color.ToString() : "#D3D3D3";

                    PlanStaff = new BPlanStaff(startDate.Value, endDate.Value, staffs, staffPlans, quotations, color);
                }
            }

            return response;
        }
        #endregion

        #region Custom Commands
        /// <summary>
        /// The three phase commands differ only in which flag they pass; the parameter order of the
        /// shared method is montages, demontages, preparations.
        /// </summary>
        [RelayCommand]
        private async Task EditQuotationStaffPlanPreparationAsync(BPlanStaff_Day day)
        {
            await EditQuotationStaffPlanAsync(day, false, false, true);
        }

        [RelayCommand]
        private async Task EditQuotationStaffPlanMontageAsync(BPlanStaff_Day day)
        {
            await EditQuotationStaffPlanAsync(day, true, false, false);
        }

        [RelayCommand]
        private async Task EditQuotationStaffPlanDemontageAsync(BPlanStaff_Day day)
        {
            await EditQuotationStaffPlanAsync(day, false, true, false);
        }

        /// <summary>
        /// Nothing opens when the day has no events. The editor gets the day date, a copy of the
        /// day's events and the phase flags, and its ItemToEdit is replaced with an empty item
        /// collection before the window is shown.
        /// </summary>
        private async Task EditQuotationStaffPlanAsync(BPlanStaff_Day day, bool showMontages, bool showDemontages, bool showPreparations)
        {
            if (day.Evenements is not null)
            {
                var quotations = day.Evenements?.ToList() ?? Array.Empty<BPlanGeneral_Evenement>().ToList();

                var viewModel = new QuotationStaffPlanEditViewModel(day.DatePlan, quotations, showMontages, showDemontages, showPreparations);
                viewModel.ItemToEdit = new BQuotationStaffPlansToEdit
                {
                    Items = new ObservableCollection<BQuotationStaffPlanToEdit>()
                };

                await this.ShowAsWindowAsync<QuotationStaffPlanEditView>(viewModel, null, null);
            }
        }
        #endregion

        #region Methodes
        /// <summary>
        /// Can run more than once: a profile is added only when no entry with the same id exists
        /// yet, so existing entries keep their current selection. A new entry starts selected when
        /// its id is in the saved SelectedProfileIds.
        /// </summary>
        private async Task InitWorkerProfilesAsync()
        {
            if (Profiles is null) Profiles = new ObservableCollection<SelectableModel<StaffProfileToList>>();

            var response = await _serviceManager.StaffProfileSearchAsync(null, true, null, PaginationRequest.Empty);
            if (response is not null && response.Items is not null)
            {
                foreach (var profile in response.Items)
                {
                    var isSelected = BaseFiltersModel.SelectedProfileIds.Contains(profile.Id);
                    var viewModel = Profiles.FirstOrDefault(o => o.Id == profile.Id);
                    if (viewModel is null)
                    {
                        viewModel = new SelectableModel<StaffProfileToList>(profile, isSelected, false);
                        Profiles.Add(viewModel);
                    }
                }
            }

            // Removing the handler before adding it keeps exactly one subscription per entry, even
            // for entries kept from an earlier load.
            Profiles.ForEach(o => { o.PropertyChanged -= WorkerProfile_PropertyChanged; o.PropertyChanged += WorkerProfile_PropertyChanged; });
            OnPropertyChanged(nameof(Profiles));
        }

        /// <summary>
        /// Only changes to IsSelectedPrimary are handled. OnFilterChanged is called before the
        /// saved profile ids are rewritten, and the ids are rebuilt from every selected entry with
        /// a positive id, without duplicates.
        /// </summary>
        private void WorkerProfile_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectableModel<StaffProfileToList>.IsSelectedPrimary))
            {
                OnFilterChanged();
                BaseFiltersModel.SelectedProfileIds = Profiles?.Where(o => o.IsSelectedPrimary && o.Id.HasValue).Select(o => o.ItemToSelect?.Id ?? -1).Where(o => o > 0).Distinct().ToArray() ?? Array.Empty<int>();
                OnPropertyChanged(nameof(Profiles));
            }
        }
        #endregion
    }
}
