/*
 * Input for document totals: one line's option and inclusion flags, plus its already computed
 * amounts and VAT rate, all amounts nullable.
 */
namespace Vellevex.ERP.Model.DTO
{
	public class DocumentLineForCalculs
	{
		public bool IsOptional { get; set; }
		public bool IsOptionalSelected { get; set; }
		public bool IsIncludedInTotal { get; set; }
		public bool IsIncludedInOption { get; set; }
		public decimal? TotalHTBeforeDiscount { get; set; }
		public decimal? DiscountValueHT { get; set; }
		public decimal? TotalHT { get; set; }
		public decimal? TotalTVA { get; set; }
		public decimal? TotalTTC { get; set; }
		public decimal? VATRate { get; set; }
	}
}
