/*
 * Holds a document's computed totals: the HT amount split by options and by discounts, the final
 * HT, VAT and TTC totals, and a list of VAT breakdown entries. All amounts are nullable and are
 * only stored here.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
	public class DocumentCalculsResult
	{
		public bool HasOptions { get; set; }

		// options

		public decimal? TotalHTHorsOptions { get; set; }
		public decimal? TotalHTOptionsSelectionees { get; set; }
		public decimal? TotalHTOptionsNonSelectionees { get; set; }
		public decimal? TotalHTAvecOptions { get; set; }

		public bool HasRemises { get; set; }
		public decimal? TotalHTAvantRemises { get; set; }
		public decimal? TotalHTRemises { get; set; }
		public decimal? TotalHTApresRemises { get; set; }

		public decimal? TotalHT { get; set; }
		public decimal? TotalTVA { get; set; }
		public decimal? TotalTTC { get; set; }

		public IEnumerable<DocumentVATCalculsResult> VATCalculs { get; set; }
	}
}
