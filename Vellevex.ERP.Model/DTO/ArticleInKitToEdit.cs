/*
 * Places one article in a kit, with its current quantity there, its order, and the quantity given
 * by the nomenclature.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class ArticleInKitToEdit
    {
        public int? KitId { get; set; }
        public ArticleInKitToList Article { get; set; }
        public decimal? CurrentQuantityInKit { get; set; }
        public int? ArticleOrder { get; set; }
        public decimal? QuantityInNomenclature { get; set; }
    }
}
