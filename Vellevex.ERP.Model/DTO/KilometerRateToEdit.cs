/*
 * A kilometer rate valid from StartDate; both values are nullable.
 */
using System;

namespace Vellevex.ERP.Model.DTO
{
    public class KilometerRateToEdit
    {
        public int? Id { get; set; }
        public decimal? Rate { get; set; }
        public DateTime? StartDate { get; set; }
    }
}
