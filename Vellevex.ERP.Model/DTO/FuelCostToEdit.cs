/*
 * Unit cost of one FuelType, valid from StartDate; UnitCost and StartDate may be null.
 */
using System;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class FuelCostToEdit
    {
        public int? Id { get; set; }
        public FuelType FuelType { get; set; }
        public decimal? UnitCost { get; set; }
        public DateTime? StartDate { get; set; }
    }
}
