/*
 * Lists kilometer rates by start date, filtered by an optional date range, and opens an editor
 * window to add or edit a rate. Loading the view runs the search command, and the search passes
 * both filter dates to the service. Add, edit and delete act on the given row or, when none is
 * given, on the selected row. Deletion first asks for confirmation.
 */
using System.Windows.Media;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.Configuration;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public class KilometerRatesViewModel : ListViewModelBase<KilometerRateToList>
    {
        #region Members

        /// <summary>
        /// Optional filter bounds; both start as null.
        /// </summary>
        private DateTime? filterDateBegin;
        private DateTime? filterDateEnd;

        #endregion member

        #region Properties
        public override string ViewTitle => "Pondération kilométrique";
        public override Geometry? ViewGeometry => ApplicationExtensions.FindGeometry("GeometryForKilometerRates");
        public DateTime? FilterDateBegin
        {
            get => filterDateBegin;
            set => SetProperty(ref filterDateBegin, value);
        }

        public DateTime? FilterDateEnd
        {
            get => filterDateEnd;
            set => SetProperty(ref filterDateEnd, value);
        }
        /// <summary>
        /// Rates can be sorted only by their start date, labelled "Date".
        /// </summary>
        public override IReadOnlyList<SortMemberValue>? SortMembers => new List<SortMemberValue> {
            new (nameof(KilometerRateToList.StartDate), "Date"),
        };
        #endregion

        #region Constructor

        public KilometerRatesViewModel()
        {
            filterDateBegin = null;
        }
        #endregion Constructor

        #region Methode(s)

        protected override async Task OnLoadedAsync()
        {
            // The list is filled by running the search when the view loads, not through a refresh.
            await SearchCommand.ExecuteAsync(null);
        }

        public async override Task<BaseSearchResponse<KilometerRateToList>?> SearchCoreAsync()
        {
            // The filter dates are passed unchanged, nulls included. Unlike the manifestation type
            // search, no text filter and no pagination request are sent.
            return await _serviceManager.KilometerRateSearchAsync(FilterDateBegin, FilterDateEnd);
        }
        #endregion Methode(s)

        #region Action method(s)

        protected override async Task AddAsync()
        {
            // Opens the editor for a new rate with today's date as its default start date.
            var viewModel = new KilometerRateEditViewModel(DateTime.Today);
            await this.ShowAsWindowAsync<KilometerRateEditView>(viewModel, null, null);
        }

        protected override async Task DeleteAsync(KilometerRateToList? obj)
        {
            // Falls back to the selected row when no row is passed.
            var itemToDelete = obj ?? SelectedItem;
            // Only rows with a positive Id can be deleted; a null or unsaved row does nothing.
            if (itemToDelete is not null && itemToDelete.Id > 0)
            {
                // The confirmation names the rate by its start date in short format, and the
                // service delete runs only if the user confirms.
                await ConfirmDeletionAndActAsync($"la pondération kilométrique depuis le {itemToDelete.StartDate:d}",
                    async () =>
                    {
                        await _serviceManager.KilometerRateDeleteAsync(itemToDelete.Id);
                    });
            }
        }

        protected override async Task EditAsync(KilometerRateToList? obj)
        {
            // With no row passed and nothing selected, nothing is opened.
            obj ??= SelectedItem;
            if (obj != null)
            {
                // The editor receives only the Id and loads the full rate itself when it appears.
                var viewModel = new KilometerRateEditViewModel(obj.Id);
                await this.ShowAsWindowAsync<KilometerRateEditView>(viewModel, null, null);
            }
        }

        protected override async Task<object?> RefreshCoreAsync()
        {
            // The refresh does nothing here, because the list is loaded through the search.
            return await Task.FromResult<object?>(null);
        }

        /// <summary>
        /// Selection changes need no extra handling in this list.
        /// </summary>
        protected override void OnSelectionChanged()
        {
        }
        #endregion Action method(s)
    }
}
