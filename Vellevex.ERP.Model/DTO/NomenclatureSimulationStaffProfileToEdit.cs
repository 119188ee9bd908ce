/*
 * One staff profile in a simulation: assembly and disassembly hours, hour cost with its start
 * date, and lunch settings. The hours and the hour cost each sit beside a Manual field of the same
 * type. The lunch values exist only in Manual form, and StaffProfileOrder holds an order value.
 */
using System;

namespace Vellevex.ERP.Model.DTO
{
    public class NomenclatureSimulationStaffProfileToEdit
    {
        public int? Id { get; set; }
        public int? NomenclatureSimulationId { get; set; }
        public StaffProfileToList StaffProfile { get; set; }
        public decimal? QuantityAssemblyHours { get; set; }
        public decimal? ManualQuantityAssemblyHours { get; set; }
        public decimal? QuantityDisassemblyHours { get; set; }
        public decimal? ManualQuantityDisassemblyHours { get; set; }
        public int? StaffProfileOrder { get; set; }
        public DateTime? HourCostStartDate { get; set; }
        public decimal? HourCost { get; set; }
        public decimal? ManualHourCost { get; set; }
        public bool? ManualHasLunchPrime { get; set; }
        public int? ManualLunchQuantity { get; set; }
    }
}
