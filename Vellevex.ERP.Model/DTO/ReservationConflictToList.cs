/*
 * For one date, the conflict state of the articles and, separately, of the kits.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

public class ReservationConflictToList {
	public DateTime Date { get; set; }

	public ReservationConflictState ArticlesConflictState { get; set; }

	public ReservationConflictState KitsConflictState { get; set; }
}
