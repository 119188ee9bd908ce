/*
 * Drives a dialog for picking kits, optionally narrowed to kits that contain ticked nomenclatures
 * and that are free between two dates. The nomenclature list is fetched once, ticked from the ids
 * passed in. Each kit search sends the ticked ids, plus the date range when the check is on and
 * the range is valid. Any Availability property change re-runs the filter, except while the check
 * is on with an invalid range. Kits in AlreadySelectedItems are removed from every result.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Managers;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    public partial class KitSelectViewModel : ListSelectDialogViewModelBase<KitToList>
    {
        /// <summary>
        /// Ids to tick when the list is first built; null leaves every row unticked.
        /// </summary>
        readonly int[] InitialNomenclatureIds;
        [ObservableProperty]
        bool availability_Check;
        [ObservableProperty]
        DateTime? availability_DateBegin;
        [ObservableProperty]
        DateTime? availability_DateEnd;
        ObservableCollection<BNomenclatureToSelect> nomenclatures;

        public override string ViewTitle => "Kits";
        /// <summary>
        /// Each get builds a new array pairing a member name with a French label.
        /// </summary>
        public override IReadOnlyList<SortMemberValue> SortMembers => new SortMemberValue[] { new SortMemberValue("Name", "Nom"), new SortMemberValue("Color", "Couleur"), };
        public IEnumerable<int> AlreadySelectedItems { get; set; } 

        public ObservableCollection<BNomenclatureToSelect> Nomenclatures 
        {
            get => nomenclatures;
            set => SetProperty(ref nomenclatures, value);
        }

        /// <summary>
        /// Availability_Check starts on only when both dates are given and the end day is not
        /// before the begin day. Each assignment passes through OnPropertyChanged below, so it can
        /// call OnFilterChanged during construction.
        /// </summary>
        public KitSelectViewModel(IEnumerable<int> alreadySelectedItems, int[] initialNomenclatureIds, DateTime? availabilityCheckDateBegin, DateTime? availabilityCheckDateEnd) : base(true, true)
        { 
            AlreadySelectedItems = alreadySelectedItems;
            InitialNomenclatureIds = initialNomenclatureIds;
            Availability_DateBegin = availabilityCheckDateBegin;
            Availability_DateEnd = availabilityCheckDateEnd;
            Availability_Check = AvailabilityDatesAreCorrect();
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Matches the generated Availability_Check, Availability_DateBegin and
            // Availability_DateEnd notifications. With the check on, a begin date typed after the
            // end date does not trigger a search.
            if (e?.PropertyName?.StartsWith("Availability") == true)
            {
                if (!Availability_Check || Availability_Check && AvailabilityDatesAreCorrect())
                {
                    OnFilterChanged();
                }
            }
        }
        protected override async Task OnLoadedAsync()
        {
            await RefreshNomenclaturesAsync();
        }

        protected override async Task<object> RefreshCoreAsync()
        {
            await RefreshNomenclaturesAsync();
            return null;
        }
        private async Task RefreshNomenclaturesAsync()
        {
            // Runs only while the list is null, so later refreshes keep the existing rows and
            // their ticks.
            if (Nomenclatures == null)
            {
                var previouslySelectedNomenclatureIds = (InitialNomenclatureIds ?? Nomenclatures?.Where(o => o.IsSelected)?.Select(o => o.Id))?.ToArray();
                if(InitialNomenclatureIds != null)
                    previouslySelectedNomenclatureIds = InitialNomenclatureIds.ToArray();
                var pagingRequest = PaginationRequest.Empty;
                pagingRequest.SortColumn = "Name";
                // The list is narrowed by the dates whenever they form a valid range, whether or
                // not the check is on.
                var availabilityCheck = AvailabilityDatesAreCorrect();
                var response = await _serviceManager.NomenclatureSearchAsync(null, true, null, availabilityCheck ? true : false, availabilityCheck ? Availability_DateBegin : null, availabilityCheck ? Availability_DateEnd : null, pagingRequest);
                if (response?.Items != null)
                {
                    var items = response.Items.Select(o => new BNomenclatureToSelect(o)).ToList();
                    // With no initial ids, the null-conditional Contains yields null, which is not
                    // true, so no row is ticked.
                    var itemsToSelect = items.Where(o => previouslySelectedNomenclatureIds?.Contains(o.Id) == true)?.ToList();
                    if(itemsToSelect != null && itemsToSelect.Any())
                        foreach(var item in itemsToSelect)
                            item.IsSelected = true;

                    Nomenclatures = new ObservableCollection<BNomenclatureToSelect>(items);
                }
                else
                {
                    Nomenclatures = null;
                }
            }
        }

        /// <summary>
        /// True only when both dates are set and the end day is on or after the begin day. Times
        /// are dropped, so a begin at 18:00 and an end at 08:00 on the same day count as valid.
        /// </summary>
        private bool AvailabilityDatesAreCorrect()
        {
            if(Availability_DateBegin.HasValue && Availability_DateEnd.HasValue)
                return Availability_DateEnd.Value.Date >= Availability_DateBegin.Value.Date;
            return false;
        }
        public override async Task<BaseSearchResponse<KitToList>> SearchCoreAsync()
        {
            // Null while the list is not loaded, so the kit search then receives null ids.
            var nomenclatureIds = Nomenclatures?.Where(o => o.IsSelected)?.Select(o => o.Id)?.ToArray();
            var availabilityCheck = Availability_Check && AvailabilityDatesAreCorrect();
            var response = await _serviceManager.KitSearchAsync(Filter, null, null, nomenclatureIds, availabilityCheck ? true : false, availabilityCheck ? Availability_DateBegin : null, availabilityCheck ? Availability_DateEnd : null, GetPaginationRequest());
            // Already chosen kits are dropped from the returned page on the client, so a page can
            // show fewer rows than its requested size.
            if(response != null && response.Items != null && AlreadySelectedItems != null && AlreadySelectedItems.Any())
                response.Items = response.Items.Where(o => !AlreadySelectedItems.Any(id => id == o.Id));
            return response;
        }
    }
}
