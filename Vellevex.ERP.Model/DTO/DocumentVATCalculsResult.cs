/*
 * One VAT breakdown entry: a rate with its HT base and VAT amount.
 */
namespace Vellevex.ERP.Model.DTO
{
	public class DocumentVATCalculsResult
	{
		public decimal Rate { get; set; }
		public decimal AmountHT { get; set; }
		public decimal AmountVAT { get; set; }
	}
}
