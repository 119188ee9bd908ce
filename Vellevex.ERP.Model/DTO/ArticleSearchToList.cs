/*
 * Article search row that adds kit quantities to the base article fields.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class ArticleSearchToList : ArticleToListBase
    {
        public decimal? KitTotalQuantity { get; set; }
        public decimal? KitCurrentQuantity { get; set; }
        /// <summary>
        /// Null quantities show as 0 and at most two decimals are kept, so 2.5 of 10 renders "2.5 /
        /// 10" in a dot-decimal culture.
        /// </summary>
        public string KitQuantityDisplay => $"{KitCurrentQuantity ?? 0:0.##} / {KitTotalQuantity ?? 0:0.##}";
    }
}
