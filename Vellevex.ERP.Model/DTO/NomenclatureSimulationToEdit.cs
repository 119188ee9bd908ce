/*
 * Editable simulation of a nomenclature, optionally with an alternate nomenclature and a kit, over
 * a date, duration and distance. Six pricing inputs each sit beside a Manual field: base price,
 * depreciation and maintenance per surface, lunch prime price, margin rate and
 * PonderationKmVellevex. ManualLunchPrimeTotalQuantity stands alone. GlobalVellevexCost and
 * GlobalCost are plain settable values that nothing here computes. Four lists hold the affected
 * kits, staff profiles, vehicles and other costs, and each item type carries
 * NomenclatureSimulationId.
 */
using System;
using System.Collections.Generic;

namespace Vellevex.ERP.Model.DTO
{
    public class NomenclatureSimulationToEdit
    {
        public int? Id { get; set; }
        public int? NomenclatureId { get; set; }
        public bool NomenclatureIsActive { get; set; }
        public int? AlternateNomenclatureId { get; set; }
        public string NomenclatureName { get; set; }
        public string NomenclatureColor { get; set; }
        public int? KitId { get; set; }
        /// <summary>
        /// Nullable, unlike NomenclatureIsActive, so it can be left unset.
        /// </summary>
        public bool? KitIsActive { get; set; }
        public string KitName { get; set; }
        public string KitColor { get; set; }
        public DateTime? SimulationDate { get; set; }
        public decimal? SimulationDuration { get; set; }
        public decimal? SimulationDistance { get; set; }
        public decimal? BasePrice { get; set; }
        public decimal? ManualBasePrice { get; set; }
        public decimal? DepreciationPerSurfacePerDay { get; set; }
        public decimal? ManualDepreciationPerSurfacePerDay { get; set; }
        public decimal? MaintenanceCostPerSurface { get; set; }
        public decimal? ManualMaintenanceCostPerSurface { get; set; }
        public decimal? Surface { get; set; }
        public decimal? LunchPrimePrice { get; set; }
        public decimal? ManualLunchPrimePrice { get; set; }
        public decimal? ManualLunchPrimeTotalQuantity { get; set; }
        public decimal? MarginRate { get; set; }
        public decimal? ManualMarginRate { get; set; }
        public decimal? PonderationKmVellevex { get; set; }
        public decimal? ManualPonderationKmVellevex { get; set; }
        public decimal? GlobalVellevexCost { get; set; }
        public decimal? GlobalCost { get; set; }
        public decimal? KitUsagePercent { get; set; }
        public List<KitInUseToEdit> AffectedKits { get; set; }
        public List<NomenclatureSimulationStaffProfileToEdit> StaffProfiles { get; set; }
        public List<NomenclatureSimulationVehicleToEdit> Vehicles { get; set; }
        public List<NomenclatureSimulationOtherCostToEdit> OtherCosts { get; set; }
    }
}
