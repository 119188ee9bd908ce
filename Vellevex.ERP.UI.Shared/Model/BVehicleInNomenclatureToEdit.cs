/*
 * Pairs a vehicle with a nomenclature id and a journey quantity for editing. It derives directly
 * from ObservableObject, so it has no Id of its own. Each setter notifies only on an actual
 * change.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BVehicleInNomenclatureToEdit : ObservableObject
    {
        private int? _nomenclatureId;
        private VehicleToList _vehicle;
        private decimal? _journeyQuantity;

        public int? NomenclatureId
        {
            get => _nomenclatureId;
            set => SetProperty(ref _nomenclatureId, value);
        }

        public VehicleToList Vehicle
        {
            get => _vehicle;
            set => SetProperty(ref _vehicle, value);
        }

        public decimal? JourneyQuantity
        {
            get => _journeyQuantity;
            set => SetProperty(ref _journeyQuantity, value);
        }

    }
}
