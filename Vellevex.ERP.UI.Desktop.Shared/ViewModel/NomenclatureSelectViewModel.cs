using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal partial class NomenclatureSelectViewModel : ListSelectDialogViewModelBase<NomenclatureToList>
    {
        #region Properties

        public override string ViewTitle => "Nomenclatures";

        public override IReadOnlyList<SortMemberValue> SortMembers => new SortMemberValue[]
        {
            new SortMemberValue(nameof(NomenclatureToList.Name), "Nom"),
            new SortMemberValue(nameof(NomenclatureToList.Color), "Couleur"),


        };

        /// <summary>
        /// Ids in this list are removed from each search result page.
        /// </summary>
        public IEnumerable<int> AlreadySelectedNomenclatures { get; set; }

        [ObservableProperty]
        private bool availability_Check;

        [ObservableProperty]
        private DateTime? availability_DateBegin;

        [ObservableProperty]
        private DateTime? availability_DateEnd;


        #endregion




        #region CTor

        public NomenclatureSelectViewModel(IEnumerable<int> alreadySelectedNomenclatures, DateTime? availabilityCheckDateBegin, DateTime?availabilityCheckDateEnd) : base(true, true)
        {
            AlreadySelectedNomenclatures = alreadySelectedNomenclatures;

            Availability_DateBegin = availabilityCheckDateBegin;
            Availability_DateEnd = availabilityCheckDateEnd;
            // The availability check starts enabled only when both dates are given and the end is
            // not before the begin.
            Availability_Check = AvailabilityDatesAreCorrect();
        }
        #endregion


        #region Methods

        protected override async Task OnLoadedAsync()
        {
            await RefreshCommand.ExecuteAsync(null);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Reacts to any property whose name starts with "Availability", so renaming those
            // fields would stop the filter from reacting.
            if (e?.PropertyName?.StartsWith("Availability") == true)
            {
                //Nous déclencherons l'action de filtre que si les conditions sont remplies sinon l'utilisateur aura beaucoup de chargements inutiles.
                if (!Availability_Check || (Availability_Check && AvailabilityDatesAreCorrect()))
                {
                    OnFilterChanged();

                }
            }
           

        }

        protected override async Task<object> RefreshCoreAsync()
        {
            return await Task.FromResult<object>(null);
        }


        /// <summary>
        /// Méthode retournant vrai si les dates du filtre de disponibilité sont correct, c'est à dire que les deux dates sont renseigné et que la date de fin est plus grande ou égal à la date de début
        /// </summary>
        /// <returns>True si les dates sont correctes, false sinon</returns>
        private bool AvailabilityDatesAreCorrect()
        {
            // Only the dates are compared. For example, a begin of 14:00 and an end of 09:00 on
            // the same day counts as correct.
            return Availability_DateBegin != null
                && Availability_DateEnd != null
                && Availability_DateEnd.Value.Date >= Availability_DateBegin.Value.Date;
        }

        public override async Task<BaseSearchResponse<NomenclatureToList>> SearchCoreAsync()
        {
            //Mettons dans une variable, si la correspondance avec les filtres est correct
            var datesOk = Availability_Check && AvailabilityDatesAreCorrect();

            // When the check is off or the dates are invalid, the availability flag is sent as
            // false and both dates as null.
            var response = await _serviceManager.NomenclatureSearchAsync(Filter, null, null, datesOk, (datesOk ? Availability_DateBegin : null), (datesOk ? Availability_DateEnd : null), GetPaginationRequest());

            if (response?.Items != null && AlreadySelectedNomenclatures != null && AlreadySelectedNomenclatures.Any())
            {
                // Excluded after the page is fetched, so a page can show fewer rows than were
                // requested.
                response.Items = response.Items.Where(o => !AlreadySelectedNomenclatures.Any(id => id == o.Id));

            }

            return response;
        }
        #endregion
    }
}
