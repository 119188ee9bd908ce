/*
 * Margin rate row shown as a percentage, valid from a start date.
 */
using System;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class MarginRateToList : ObjectWithId
    {
        public decimal? Rate { get; set; }
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// The P format multiplies by 100, so a stored 0.25 shows as 25 %.
        /// </summary>
        public string RateDisplay => $"{Rate:P}";
        
        public override string ToString()
        {
            return $"{RateDisplay} à partir du {StartDate:d}";
        }
    }
}
