/*
 * One article line of a reservation: the quantity reserved, plus the article's id, active flag,
 * code, name and UnitType carried alongside it.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

public class ReservationArticleToEdit
{
    public int? ReservationId { get; set; }
    public decimal? Quantity { get; set; }
    public int? ArticleId { get; set; }
    public bool ArticleIsActive { get; set; }
    public string? ArticleCode { get; set; }
    public string? ArticleName { get; set; }
    public UnitType? ArticleUnitType { get; set; }
}
