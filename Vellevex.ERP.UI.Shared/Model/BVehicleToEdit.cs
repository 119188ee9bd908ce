/*
 * Holds a vehicle being edited in the UI: its designation, identification, fuel type and cost
 * figures. Every setter uses SetProperty, so bound views update only when a value actually
 * changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BVehicleToEdit : BObjectWithId
    {
        private string _designation;
        /// <summary>
        /// New vehicles start active through this initializer, because the class has no
        /// constructor.
        /// </summary>
        private bool _isActive = true;
        private string _identification;
        /// <summary>
        /// The nullable figures stay null until entered rather than reading as zero.
        /// </summary>
        private decimal? _consumption100km;
        /// <summary>
        /// Until it is set, this holds the enum's default value, which is zero.
        /// </summary>
        private FuelType _fuelType;
        private decimal? _depreciationKm;
        private decimal? _maintenanceCostKm;

        public string Designation
        {
            get => _designation;
            set => SetProperty(ref _designation, value);
        }

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        public string Identification
        {
            get => _identification;
            set => SetProperty(ref _identification, value);
        }

        public decimal? Consumption100km
        {
            get => _consumption100km;
            set => SetProperty(ref _consumption100km, value);
        }
        public FuelType FuelType
        {
            get => _fuelType;
            set => SetProperty(ref _fuelType, value);
        }
        public decimal? DepreciationKm
        {
            get => _depreciationKm;
            set => SetProperty(ref _depreciationKm, value);
        }
        public decimal? MaintenanceCostKm
        {
            get => _maintenanceCostKm;
            set => SetProperty(ref _maintenanceCostKm, value);
        }
    }
}
