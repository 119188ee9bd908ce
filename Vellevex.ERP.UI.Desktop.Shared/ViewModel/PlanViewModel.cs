/*
 * Drives a planning calendar of quotation events shown over a month, week, work week or day. The
 * filter and display-mode properties read and write `BaseFiltersModel`. The state flags and the
 * selected date call `OnFilterChanged` only when their value really changes. `SearchCoreAsync`
 * turns the selected date and mode into a start and end date, collects the checked quotation
 * states and queries the service manager. It then rebuilds `PlanGeneral` from the results.
 * Commands move the period, open a quotation in a window, mark one quotation as selected across
 * all days, and open staff plan editing for a day.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Evenement;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Transactions;
using Vellevex.ERP.UI.Shared;
using Vellevex.ERP.UI.Shared.Model;
using Window = System.Windows.Window;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    /// <summary>
    /// <see cref="ListViewModelBase{TModel, TFilters}"/>
    /// </summary>
    public partial class PlanViewModel : ListViewModelBase<EvenementToList, PlanViewModelFilters>
    {
        #region P R O P E R T I E S

        #region ViewModelBase Properties

        /// <summary>
        /// <see cref="ViewModelBase"/>
        /// </summary>
        public override string           ViewTitle => "Planification";

        /// <summary>
        /// <see cref="ViewModelBase"/>
        /// </summary>
        public override Geometry ViewGeometry => FindGeometry("CalendarCursorOutline");

        #endregion

        /// <summary>
        /// Replaced by a new `BPlanGeneral` each time `SearchCoreAsync` gets a non-null response;
        /// `SelectPlan` only changes the `IsSelected` flags of events inside it.
        /// </summary>
        [ObservableProperty]
        private BPlanGeneral planGeneral;

        /// <summary>
        /// Stored in `BaseFiltersModel`, so the date travels with the other filters; the getter can
        /// still return null until a value is first set.
        /// </summary>
        public DateTime? SelectedDate
        {
            get => BaseFiltersModel.Filter_SelectedDate;
            set
            {
                // The change test uses the raw incoming value, before null is replaced by today,
                // so setting null while today is stored still counts as a change.
                var hasChanged = BaseFiltersModel.Filter_SelectedDate != value;
                BaseFiltersModel.Filter_SelectedDate = value ?? DateTime.Today;
                // `SelectedDateDisplay` is derived from the date, so both names are raised on
                // every set, even when the value is the same.
                OnPropertyChanged(nameof(SelectedDate));
                OnPropertyChanged(nameof(SelectedDateDisplay));
                
                if (hasChanged)
                    OnFilterChanged();
            }
        }

        /// <summary>
        /// Gets the selected date for display.
        /// </summary>
        public string SelectedDateDisplay
        {
            // Month mode is tested first, so it wins if several mode flags are true; week and work
            // week share the week-number text, and any other mode uses the short date pattern "d".
            get
            {
                if (SelectedDate.HasValue)
                {
                    if (IsMonthDisplayMode)
                        return SelectedDate.Value.ToString("MMM yyyy");

                    if (IsWeekDisplayMode || IsWorkWeekDisplayMode)
                        return SelectedDate.GetDisplayableWeekNumber();

                    return SelectedDate.Value.ToString("d");
                }

                // A null date yields an empty string rather than null.
                return string.Empty;
            }
        }

        /// <summary>
        /// The mode setters neither check for a change nor call `OnFilterChanged`; they raise the
        /// date properties so the displayed text switches format, and the `ChangeDisplayMode`
        /// command reloads the data.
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
        /// Unlike the other mode setters, this one raises only its own name, so the date text is
        /// not re-raised here.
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
        /// Each state flag maps to one `QuotationState` value collected in `SearchCoreAsync`; only
        /// a real change calls `OnFilterChanged`.
        /// </summary>
        public bool IsStateComposing
        {
            get => BaseFiltersModel.IsStateComposing;
            set
            {
                var hasChanged = BaseFiltersModel.IsStateComposing != value;
                BaseFiltersModel.IsStateComposing = value;
                OnPropertyChanged(nameof(IsStateComposing));
                if (hasChanged)
                    OnFilterChanged();
            }
        }
        
        public bool IsStateSent
        {
            get => BaseFiltersModel.IsStateSent;
            set
            {
                var hasChanged = BaseFiltersModel.IsStateSent != value;
                BaseFiltersModel.IsStateSent = value;
                OnPropertyChanged(nameof(IsStateSent));
                if (hasChanged)
                    OnFilterChanged();
            }
        }
        
        public bool IsStateAccepted
        {
            get => BaseFiltersModel.IsStateAccepted;
            set
            {
                var hasChanged = BaseFiltersModel.IsStateAccepted != value;
                BaseFiltersModel.IsStateAccepted = value;
                OnPropertyChanged(nameof(IsStateAccepted));
                if (hasChanged)
                    OnFilterChanged();
            }
        }
        
        public bool IsStateInvoiced
        {
            get => BaseFiltersModel.IsStateInvoiced;
            set
            {
                var hasChanged = BaseFiltersModel.IsStateInvoiced != value;
                BaseFiltersModel.IsStateInvoiced = value;
                OnPropertyChanged(nameof(IsStateInvoiced));
                if (hasChanged)
                    OnFilterChanged();
            }
        }
        
        public bool IsStateTerminated
        {
            get => BaseFiltersModel.IsStateTerminated;
            set
            {
                var hasChanged = BaseFiltersModel.IsStateTerminated != value;
                BaseFiltersModel.IsStateTerminated = value;
                OnPropertyChanged(nameof(IsStateTerminated));
                if (hasChanged)
                    OnFilterChanged();
            }
        }
        
        public bool IsStateRefused
        {
            get => BaseFiltersModel.IsStateRefused;
            set
            {
                var hasChanged = BaseFiltersModel.IsStateRefused != value;
                BaseFiltersModel.IsStateRefused = value;
                OnPropertyChanged(nameof(IsStateRefused));
                if (hasChanged)
                    OnFilterChanged();
            }
        }
        
        public bool IsStateCancelled
        {
            get => BaseFiltersModel.IsStateCancelled;
            set
            {
                var hasChanged = BaseFiltersModel.IsStateCancelled != value;
                BaseFiltersModel.IsStateCancelled = value;
                OnPropertyChanged(nameof(IsStateCancelled));
                if (hasChanged)
                    OnFilterChanged();
            }
        }

        #endregion

        #region C O N S T R U C T O R S

        public PlanViewModel ()
        {
        }
        #endregion

        #region P R O P E R T Y   M E T H O D S

        #region ViewModelBase Methods

        /// <summary>
        /// <see cref="ViewModelBase"/>
        /// </summary>
        protected override async Task OnLoadedAsync ()
        {
            // Loading the view awaits a full refresh so the plan is filled on first display.
            await RefreshCommand.ExecuteAsync(null);
        }

        /// <summary>
        /// <see cref="ViewModelBase"/>
        /// </summary>
        protected override async Task OnUnloadedAsync ()
        {
            // Nothing is held by this view model, so unloading has no work to do.
            await Task.FromResult(Task.CompletedTask);
        }

        /// <summary>
        /// <see cref="AccountStore.OnSelectedSiteChanged"/>
        /// </summary>
        private void AccountStore_OnSelectedSiteChanged ()
        {
            // `Execute` starts the refresh without awaiting it, because this handler is
            // synchronous.
            RefreshCommand.Execute(null);
        }

        /// <summary>
        /// NaN means no height has been recorded yet; it is written by `AdjustSizeForPlan` and
        /// `LoadSizeForPlan`.
        /// </summary>
        private double lastKnownSize = double.NaN;

        private void GetPeriod (out DateTime? startDate, out DateTime? endDate)
        {
            // Both bounds start as null; `SearchCoreAsync` skips the service call when either one
            // stays null.
            startDate = null;
            endDate = null;

            // A null date is not replaced here; only a change notification for `SelectedDate` is
            // raised.
            if (SelectedDate is null)
                OnPropertyChanged(nameof(SelectedDate));

            // The `GetPeriod` extension gets all four mode flags and computes the bounds of the
            // period that contains the date.
            SelectedDate.GetPeriod(IsMonthDisplayMode, IsWeekDisplayMode, IsWorkWeekDisplayMode, IsDayDisplayMode, out startDate, out endDate);
        }

        #endregion

        protected override async Task<object> RefreshCoreAsync ()
        {
            // Returns a completed `Task` as the result object; the data is loaded in
            // `SearchCoreAsync`, not here.
            return await Task.FromResult(Task.CompletedTask);
        }

        /// <summary>
        /// The display-mode setters do not reload data themselves, so this command refreshes after
        /// a mode switch.
        /// </summary>
        [RelayCommand]
        private void ChangeDisplayMode ()
        {
            RefreshCommand.Execute(null);
        }


        [RelayCommand]
        private void PreviousPeriod ()
        {
            // One period back, in whatever unit the current mode uses.
            ChangePeriod(-1);
        }

        [RelayCommand]
        private void NextPeriod ()
        {
            ChangePeriod(1);
        }

        public override IReadOnlyList<SortMemberValue> SortMembers => Array.Empty<SortMemberValue>(); 

        #region M E T H O D S

        /// <summary>
        /// Month mode moves by whole months, week and work-week modes by `step * 7` days, and day
        /// mode by `step` days; with no mode flag set the date is left alone.
        /// </summary>
        internal void ChangePeriod(int step)
        {
            if (IsMonthDisplayMode)
                SelectedDate = SelectedDate?.AddMonths(step);
            else if (IsWeekDisplayMode || IsWorkWeekDisplayMode)
                SelectedDate = SelectedDate?.AddDays(step * 7);
            else if (IsDayDisplayMode)
                SelectedDate = SelectedDate?.AddDays(step);
        }

        [RelayCommand]
        private async Task OpenPlanAsync(BPlanGeneral_Evenement plan) 
        {
            // A null plan item is ignored.
            if (plan is not null)
            {
                // Opens the quotation editor for the event's `QuotationId`; the plan is reloaded
                // only when the window reports a successful close.
                await ShowAsWindowAsync<QuotationEditView>(new QuotationEditViewModel(plan.QuotationId, false), actionToPerformIfClosedSuccessfully: async () => await RefreshAsync());
            }
        }

        [RelayCommand]
        private void AdjustSizeForPlan(SizeChangedEventArgs args)
        {
            // Only height changes are recorded; width-only resizes leave the stored size
            // unchanged.
            if (args.HeightChanged)
            {
                this.lastKnownSize = args.NewSize.Height;
            }
        }

        [RelayCommand]
        private void LoadSizeForPlan(RoutedEventArgs args)
        {
            if (args is not null && args.Source is not null)
            {
                // The stored height is updated only when the event source is a `ListBox`; any
                // other source is ignored.
                var listBox = args.Source as ListBox;
                if (listBox is not null)
                {
                    this.lastKnownSize = listBox.ActualHeight;
                }
            }
        }

        [RelayCommand]
        private void PlanSelectionChanged(SelectionChangedEventArgs args)
        {
            // Only the first newly added item is used, and only if it is a
            // `BPlanGeneral_Evenement`.
            if (args.AddedItems is not null && args.AddedItems.Count > 0)
            {
                var selectedPasse = args.AddedItems[0] as BPlanGeneral_Evenement;
                if (selectedPasse is not null)
                {
                    this.SelectPlan(selectedPasse);
                }
            }
        }

        [RelayCommand]
        private void SelectPlan(BPlanGeneral_Evenement evt)
        {
            // Selection is by quotation, so every event of the same quotation on any day is marked
            // and all others are cleared. This lets a quotation that spans several days appear
            // selected in each of them.
            var quotationIdToSelect = evt.QuotationId;
            // Nothing happens if no plan has been loaded yet or it has no days.
            if (this.PlanGeneral is not null && this.PlanGeneral.Days is not null)
            {
                foreach (var day in this.PlanGeneral.Days)
                {
                    day.Evenements?.ForEach(p => p.IsSelected = p.QuotationId == quotationIdToSelect);
                }
            }
        }

        /// <summary>
        /// Adding, editing and deleting through the base list commands do nothing here; events are
        /// opened with `OpenPlanAsync` instead, and the base selection hook is left empty.
        /// </summary>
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

        protected override void OnSelectionChanged() { }

        #endregion

        #region S E A R C H   M E T H O D S
        /// <summary>
        /// <see cref="ListViewModelBase{TModel, TFilters}"/>
        /// </summary>
        public override async Task<BaseSearchResponse<EvenementToList>> SearchCoreAsync ()
        {
            // Stays null, and is returned as null, when the date or either period bound is
            // missing.
            EvenementSearchResponse search = null;

            // Compute the start and end dates of the period to display depending on 
            // the display mode (month/week/day) and the selected date.
            GetPeriod(out var startDate, out var endDate);

            var selectedDate = this.SelectedDate;
            if (selectedDate is not null && startDate is not null && endDate is not null)
            {
                // If no state box is checked, an empty list is passed to the service as is.
                var filterStates = new List<QuotationState>();
                if (this.IsStateComposing)
                    filterStates.Add(QuotationState.Composing);
                
                if (this.IsStateSent)
                    filterStates.Add(QuotationState.Sent);
                
                if (this.IsStateAccepted)
                    filterStates.Add(QuotationState.Accepted);
                
                if (this.IsStateInvoiced)
                    filterStates.Add(QuotationState.Invoiced);
                
                if (this.IsStateTerminated)
                    filterStates.Add(QuotationState.Terminated);
                
                if (this.IsStateRefused)
                    filterStates.Add(QuotationState.Refused);
                
                if (this.IsStateCancelled)
                    filterStates.Add(QuotationState.Cancelled);


                // Only events between the computed start and end dates with the chosen states are
                // requested.
                search = await _serviceManager.EvenementSearchAsync(startDate.Value, endDate.Value, filterStates);
                if (search is not null)
                {
                    // Create a new plan based on the period and the search results.
                    var orderedResults = search.Items?.ToList() ?? Array.Empty<EvenementToList>().ToList();
                    // The theme's `BorderBrush` colour is passed as text, in `Color.ToString` form
                    // such as "#FFD3D3D3". "#D3D3D3" is used when the resource is missing or is
                    // not a solid brush.
                    var borderColor = (Application.Current.TryFindResource("BorderBrush") as SolidColorBrush)?.Color.ToString() ?? "#D3D3D3";
                    // The month number is passed only in month mode, otherwise null.
                    // `SelectedDate.Value` is read after the non-null check above. A null response
                    // leaves the previous `PlanGeneral` in place.
                    this.PlanGeneral = new BPlanGeneral(startDate.Value, endDate.Value, this.IsMonthDisplayMode ? this.SelectedDate.Value.Month : null, orderedResults, borderColor);
                }
            }

            return search;
        }

        [RelayCommand]
        private async Task EditQuotationStaffPlanPreparationAsync(BPlanGeneral_Day day)
        {
            // The flags are `showMontages`, `showDemontages`, `showPreparations`; this command
            // enables only preparations.
            await this.EditQuotationStaffPlanAsync(day, false, false, true);
        }

		[RelayCommand]
		private async Task EditQuotationStaffPlanMontageAsync(BPlanGeneral_Day day)
		{
            // Enables only montages.
            await this.EditQuotationStaffPlanAsync(day, true, false, false);
		}

		[RelayCommand]
		private async Task EditQuotationStaffPlanDemontageAsync(BPlanGeneral_Day day)
		{
            // Enables only demontages.
            await this.EditQuotationStaffPlanAsync(day, false, true, false);
		}

        private async Task EditQuotationStaffPlanAsync(BPlanGeneral_Day day, bool showMontages, bool showDemontages, bool showPreparations)
        {
            // A day without an event list opens nothing.
            if(day.Evenements is not null)
            {
                var editModel = new QuotationStaffPlanEditViewModel(day.DatePlan, day.Evenements, showMontages, showDemontages, showPreparations);
                // The edit model gets a fresh container with an empty item collection before the
                // window opens; the plan is not reloaded after this window closes.
                editModel.ItemToEdit = new BQuotationStaffPlansToEdit()
                { 
                    Items = new System.Collections.ObjectModel.ObservableCollection<BQuotationStaffPlanToEdit>()
                };
                await ShowAsWindowAsync<QuotationStaffPlanEditView>(editModel);
            }
        }
        #endregion


        #endregion
    }
}
