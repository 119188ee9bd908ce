/*
 * Holds one line's computed amounts: HT before and after discount, the discount, VAT and TTC.
 */
namespace Vellevex.ERP.Model.DTO
{
	public class DocumentLineCalculsResult
	{
		public decimal? TotalHTBeforeDiscount { get; set; }

		public decimal? TotalHT { get; set; }

		public decimal? TotalTVA { get; set; }

		public decimal? TotalTTC { get; set; }

		public decimal? DiscountValueHT { get; set; }
	}
}
