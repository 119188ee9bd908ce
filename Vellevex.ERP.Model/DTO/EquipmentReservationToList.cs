/*
 * Reservation row with an optional date range and the article, kit or nomenclature id it concerns;
 * it does not derive from ObjectWithId and is keyed by ReservationId.
 */
using System.ComponentModel.DataAnnotations;

namespace Vellevex.ERP.Model.DTO
{
    public class EquipmentReservationToList
    {
        public int ReservationId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? ArticleId { get; set; }
        public int? KitId { get; set; }
        public int? NomenclatureId { get; set; }
    }
}
