/*
 * Fuel price row that formats a currency unit cost per fuel base unit, valid from a start date.
 */
using System;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class FuelCostToList : ObjectWithId
    {
        public FuelType FuelType { get; set; }
        public decimal? UnitCost { get; set; }
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// A null UnitCost formats as empty text, leaving only "/" and the unit.
        /// </summary>
        public string UnitCostDisplay => $"{UnitCost:C}/{FuelType.GetUniteBase()}";

        public override string ToString()
        {
            return $"{UnitCostDisplay} à partir du {StartDate:d}";
        }
    }
}
