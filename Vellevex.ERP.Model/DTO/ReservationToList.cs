/*
 * One reservation row: an id, a nullable start and end date, and a comment.
 */
namespace Vellevex.ERP.Model.DTO;

public class ReservationToList : ObjectWithId {
	public DateTime? StartDate { get; set; }
	public DateTime? EndDate { get; set; }
	public string Comment { get; set; }
}
