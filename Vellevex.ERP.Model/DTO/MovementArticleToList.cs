/*
 * One article line in a stock movement, with optional kit details and a short summary for lists.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class MovementArticleToList
    {
        public int? Id { get; set; }
        public int? MovementId { get; set; }
        public int? ArticleId { get; set; }
        public int? KitId { get; set; }
        public decimal? Quantity { get; set; }
        public string ArticleCode { get; set; }
        public string ArticleName { get; set; }
        public bool ArticleIsActive { get; set; }
        public string KitName { get; set; }
        public string KitDesignation { get; set; }
        public string KitColor { get; set; }
        public bool KitIsActive { get; set; }
        /// <summary>
        /// Quantity uses up to three decimals with no trailing zeros, so 2.5 with code A1 gives
        /// "2.5 A1" and 3 gives "3 A1". Without a quantity, only the code is shown.
        /// </summary>
        public string SummaryDisplay
        {
            get
            {
                string result = string.Empty;
                if (this.Quantity.HasValue)
                    result += this.Quantity.Value.ToString("0.###") + " ";
                result += this.ArticleCode;
                return result;
            }
        }
    }

}
