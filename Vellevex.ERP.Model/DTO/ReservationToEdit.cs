/*
 * Edit model for a reservation with an optional start and end date, a comment, and its article and
 * kit lines as nullable sequences.
 */
namespace Vellevex.ERP.Model.DTO;

public class ReservationToEdit
{
    public int? Id { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public string? Comment { get; set; }
    public IEnumerable<ReservationArticleToEdit>? ReservationArticles { get; set; }
    public IEnumerable<ReservationKitToEdit>? ReservationKits { get; set; }
}
