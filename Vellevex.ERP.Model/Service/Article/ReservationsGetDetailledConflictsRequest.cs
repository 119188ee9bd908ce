/*
 * Asks for the detailed reservation conflicts on one date.
 */
using System;

namespace Vellevex.ERP.Model.Service.Article
{
    public class ReservationsGetDetailledConflictsRequest
    {
        public DateTime ReservationDate { get; set; }
    }
}
