/*
 * Places one article, in its list form, in a nomenclature with a quantity and an order.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class ArticleInNomenclatureToEdit
    {
        public int? NomenclatureId { get; set; }
        public ArticleInNomenclatureToList Article { get; set; }
        public decimal? Quantity { get; set; }
        public int? ArticleOrder { get; set; }
    }
}
