/*
 * Asks for reservation conflicts between a start date and an end date.
 */
using System;

namespace Vellevex.ERP.Model.Service.Article
{
    public class ReservationsSearchConflictsRequest
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
