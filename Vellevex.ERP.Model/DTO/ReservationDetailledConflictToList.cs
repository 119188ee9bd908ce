/*
 * One conflicting article, kit or nomenclature with its store quantities, the conflict state and
 * the reservations involved.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

public class ReservationDetailledConflictToList {
	public ReservationConflictState ConflictState { get; set; }

	public int? ArticleId { get; set; }

	public string ArticleCode { get; set; }

	public string ArticleName { get; set; }

	public decimal? StoreTotalQuantity { get; set; }

	public decimal? StoreAlertQuantity { get; set; }

	public int? KitId { get; set; }

	public string KitName { get; set; }

	public int? NomenclatureId { get; set; }

	public string NomenclatureName { get; set; }

	public IEnumerable<ReservationConflictInfosToList> Reservations { get; set; }
}
