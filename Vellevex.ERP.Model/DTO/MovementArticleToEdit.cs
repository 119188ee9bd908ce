/*
 * One line of a movement, linked by MovementId, with a quantity. It has flat fields for an
 * article's code, name, unit type and active flag, and for a kit's name, designation, color and
 * active flag. ArticleId and KitId are both nullable.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class MovementArticleToEdit
    {
        public int? Id { get; set; }
        public int? MovementId { get; set; }
        public decimal? Quantity { get; set; }
        public int? ArticleId { get; set; }
        public bool ArticleIsActive { get; set; }
        public string ArticleCode { get; set; }
        public string ArticleName { get; set; }
        public UnitType? ArticleUnitType { get; set; }
        public int? KitId { get; set; }
        public bool KitIsActive { get; set; }
        public string KitName { get; set; }
        public string KitDesignation { get; set; }
        public string KitColor { get; set; }
    }
}
