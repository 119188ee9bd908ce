/*
 * A lunch cost valid from StartDate; both values are nullable.
 */
using System;

namespace Vellevex.ERP.Model.DTO
{
    public class LunchCostToEdit
    {
        public int? Id { get; set; }
        public decimal? Cost { get; set; }
        public DateTime? StartDate { get; set; }
    }
}
