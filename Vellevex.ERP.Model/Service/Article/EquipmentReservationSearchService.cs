/*
 * Request and response for searching equipment reservations over a date range, optionally narrowed
 * by lists of article, kit or nomenclature ids.
 */
using System;
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.Model.Service.Article
{
    public class EquipmentReservationSearchRequest
    {
        /// <summary>
        /// start prep date
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// end demon date
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Both dates are non-nullable, so an unset one is DateTime.MinValue; the id arrays default
        /// to null.
        /// </summary>
        public int[] ArticlesIds { get; set; }
        public int[] KitsIds { get; set; }
        public int[] NomenclaturesIds { get; set; }
    }

    public class EquipmentReservationSearchResponse
    {
        public IEnumerable<EquipmentReservationToList> Items { get; set; }

    }


}
