/*
 * One reservation in a conflict: its nullable period, a comment and the article quantity it holds.
 */
namespace Vellevex.ERP.Model.DTO;

public class ReservationConflictInfosToList : ObjectWithId {
	public DateTime? StartDate { get; set; }
	public DateTime? EndDate { get; set; }
	public string Comment { get; set; }
	public decimal? ArticleQuantity { get; set; }
}
