/*
 * Lunch cost row shown as currency, valid from a start date.
 */
using System;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class LunchCostToList : ObjectWithId
    {
        public decimal? Cost { get; set; }
        public DateTime? StartDate { get; set; }
        public string CostDisplay => $"{Cost:C}";

        public override string ToString()
        {
            return $"{CostDisplay} à partir du {StartDate:d}";
        }
    }
}
