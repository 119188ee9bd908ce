/*
 * One vehicle in a simulation: journey quantity and fuel unit cost, each beside a Manual field of
 * the same type, plus FuelCostStartDate.
 */
using System;

namespace Vellevex.ERP.Model.DTO
{
    public class NomenclatureSimulationVehicleToEdit
    {
        public int? Id { get; set; }
        public int? NomenclatureSimulationId { get; set; }
        public VehicleToList Vehicle { get; set; }
        public decimal? JourneyQuantity { get; set; }
        public decimal? ManualJourneyQuantity { get; set; }
        public DateTime? FuelCostStartDate { get; set; }
        public decimal? FuelUnitCost { get; set; }
        public decimal? ManualFuelUnitCost { get; set; }
    }
}
