/*
 * Response listing detailed reservation conflicts, with no base response type.
 */
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.Model.Service.Article
{
    public class ReservationsGetDetailledConflictsResponse
    {
        public IEnumerable<ReservationDetailledConflictToList> Items { get; set; }
    }
}
