/*
 * Holds one vehicle line of a nomenclature simulation for binding. Journey quantity and fuel unit
 * cost each have a source value and a manual override, read through ForSimulation properties.
 * Setting the source value back through those properties clears the override. KmCost combines the
 * simulated fuel price with the vehicle's consumption, depreciation and maintenance rates.
 * RaisePropertiesChanged refreshes the per-km cost and the flags after every value change.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BVehicleInNomenclatureToSimulate : ObservableObject
    {
        #region Binding Properties

        private int? _nomenclatureSimulationVehicleId;
        public int? NomenclatureSimulationVehicleId
        {
            get => _nomenclatureSimulationVehicleId;
            set => SetProperty(ref _nomenclatureSimulationVehicleId, value);
        }

        private int? _nomenclatureId;
        public int? NomenclatureId
        {
            get => _nomenclatureId;
            set => SetProperty(ref _nomenclatureId, value);
        }

        /// <summary>
        /// Gives the per-vehicle rates used by KmCost; a null vehicle makes all three of them count
        /// as 0.
        /// </summary>
        private VehicleToList? _vehicle;
        public VehicleToList? Vehicle
        {
            get => _vehicle;
            set => SetProperty(ref _vehicle, value);
        }

        private decimal? _journeyQuantity;
        public decimal? JourneyQuantity
        {
            get => _journeyQuantity;
            set
            {
                SetProperty(ref _journeyQuantity, value);
                RaisePropertiesChanged();
            }
        }

        private decimal? _manualJourneyQuantity;
        public decimal? ManualJourneyQuantity
        {
            get => _manualJourneyQuantity;
            set
            {
                SetProperty(ref _manualJourneyQuantity, value);
                RaisePropertiesChanged();
            }
        }

        public decimal? JourneyQuantityForSimulation
        {
            get => ManualJourneyQuantity ?? JourneyQuantity;
            set
            {
                // Example: with JourneyQuantity 4, setting 6 stores ManualJourneyQuantity 6, and
                // setting 4 again clears it to null.
                ManualJourneyQuantity = (value == JourneyQuantity) ? null : value;
                RaisePropertiesChanged();
            }
        }

        private DateTime? _fuelCostStartDate;
        public DateTime? FuelCostStartDate
        {
            get => _fuelCostStartDate;
            set => SetProperty(ref _fuelCostStartDate, value);
        }

        private decimal? _fuelUnitCost;
        public decimal? FuelUnitCost
        {
            get => _fuelUnitCost;
            set
            {
                SetProperty(ref _fuelUnitCost, value);
                RaisePropertiesChanged();
            }
        }

        private decimal? _manualFuelUnitCost;
        public decimal? ManualFuelUnitCost
        {
            get => _manualFuelUnitCost;
            set
            {
                SetProperty(ref _manualFuelUnitCost, value);
                RaisePropertiesChanged();
            }
        }
        public decimal? FuelUnitCostForSimulation
        {
            get => ManualFuelUnitCost ?? FuelUnitCost;
            set
            {
                ManualFuelUnitCost = (value == FuelUnitCost) ? null : value;
                RaisePropertiesChanged();
            }
        }

        /// <summary>
        /// Example: fuel 1.80 per litre and consumption 8 per 100 km give 1.80 × 8 / 100 = 0.144,
        /// plus depreciation 0.10 and maintenance 0.05, which makes 0.294 per km. A missing fuel
        /// cost counts as 0, leaving only the two per-km rates.
        /// </summary>
        public decimal KmCost => FuelUnitCostForSimulation.GetValueOrDefault() * (Vehicle?.Consumption100km ?? 0) / 100 + (Vehicle?.DepreciationKm ?? 0) + (Vehicle?.MaintenanceCostKm ?? 0);

        /// <summary>
        /// Formats the cost with the current culture's currency format, then adds "/km".
        /// </summary>
        public string KmCostDisplay => $"{KmCost.ToString("C")}/km";

        #endregion Binding Properties

        #region Calculated Properties

        public bool IsJourneyQuantityPersonalized => JourneyQuantityForSimulation != JourneyQuantity;


        public bool IsFuelUnitCostPersonalized => FuelUnitCostForSimulation != FuelUnitCost;

        public bool IsPersonalized => IsJourneyQuantityPersonalized || IsFuelUnitCostPersonalized;


        /// <summary>
        /// Only a positive simulated journey count marks the vehicle as used; fuel cost does not
        /// matter here.
        /// </summary>
        public bool IsUsed => (JourneyQuantityForSimulation.HasValue && JourneyQuantityForSimulation.Value > 0m);

        #endregion Calculated Properties

        #region Method

        /// <summary>
        /// KmCost and KmCostDisplay are included because fuel cost changes feed into them.
        /// </summary>
        private void RaisePropertiesChanged()
        {
            OnPropertyChanged(nameof(JourneyQuantityForSimulation));
            OnPropertyChanged(nameof(FuelUnitCostForSimulation));
            OnPropertyChanged(nameof(IsJourneyQuantityPersonalized));
            OnPropertyChanged(nameof(IsFuelUnitCostPersonalized));
            OnPropertyChanged(nameof(IsPersonalized));
            OnPropertyChanged(nameof(IsUsed));
            OnPropertyChanged(nameof(KmCost));
            OnPropertyChanged(nameof(KmCostDisplay));
        }



        #endregion Method
    }
}
