/*
 * Computes the amounts of quotation and invoice lines and their document totals.
 * GetDocumentLineCalculs works out one line from its price, quantity, discount and VAT rate.
 * GetDocumentCalculs then adds up the lines whose TotalHT is already set and groups VAT by rate.
 * Values are rounded to two decimals, with midpoints rounded away from zero.
 */
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.Model.Tools
{
	public static class DocumentsCalculs
	{
		private static decimal Round(decimal value) => Math.Round(value, 2, MidpointRounding.AwayFromZero);

		/// <summary>
		/// Calcul d'une ligne : HT avant remise (prix unitaire x quantité, sinon total HT donné), remise (bornée au HT), HT, TVA et TTC
		/// </summary>
		public static DocumentLineCalculsResult GetDocumentLineCalculs(decimal? totalHT, decimal? unitPriceHT, decimal? quantity, decimal? discountValueHT, decimal? vatRate)
		{
			// Unit price times quantity is used when both are set, e.g. 12.345 × 3 = 37.035 rounds
			// to 37.04. Otherwise the given totalHT is used as it is, without rounding.
			decimal? beforeDiscount = unitPriceHT != null && quantity != null ? Round(unitPriceHT.Value * quantity.Value) : totalHT;

			if (beforeDiscount == null)
			{
				return new DocumentLineCalculsResult { DiscountValueHT = discountValueHT };
			}

			// The discount is capped at the pre-discount amount, so a discount of 50 on a line
			// worth 40 gives an HT of 0 rather than -10.
			decimal discount = Math.Min(discountValueHT ?? 0, beforeDiscount.Value);
			decimal ht = beforeDiscount.Value - discount;
			decimal tva = Round(ht * (vatRate ?? 0));

			return new DocumentLineCalculsResult
			{
				TotalHTBeforeDiscount = beforeDiscount,
				DiscountValueHT = discountValueHT != null ? discount : null,
				TotalHT = ht,
				TotalTVA = tva,
				TotalTTC = ht + tva
			};
		}

		/// <summary>
		/// Totaux d'un document : options (hors options, sélectionnées, non sélectionnées), remises, HT, une TVA par taux, TTC
		/// </summary>
		public static DocumentCalculsResult GetDocumentCalculs(IEnumerable<DocumentLineForCalculs> lines)
		{
			if (lines == null)
			{
				return null;
			}

			var withAmount = lines.Where(o => o != null && o.TotalHT != null).ToList();
			var inTotal = withAmount.Where(o => o.IsIncludedInTotal).ToList();

			// VAT is rounded once per rate group and not per line. For example, two lines of 0.01
			// at a rate of 0.2 give 0.02 × 0.2 = 0.004, which rounds to a VAT of 0.00.
			var vatCalculs = inTotal.GroupBy(o => o.VATRate ?? 0).OrderBy(o => o.Key)
				.Select(o => new DocumentVATCalculsResult { Rate = o.Key, AmountHT = o.Sum(p => p.TotalHT.Value) })
				.ToList();
			vatCalculs.ForEach(o => o.AmountVAT = Round(o.AmountHT * o.Rate));

			decimal totalHT = inTotal.Sum(o => o.TotalHT.Value);
			decimal totalRemises = inTotal.Sum(o => o.DiscountValueHT ?? 0);
			decimal totalTVA = vatCalculs.Sum(o => o.AmountVAT);

			// Unselected option lines are taken from withAmount because inTotal excludes them, so
			// they count only in TotalHTOptionsNonSelectionees. HasOptions looks at every non-null
			// line, including lines that have no amount.
			return new DocumentCalculsResult
			{
				HasOptions = lines.Any(o => o != null && o.IsOptional),
				TotalHTHorsOptions = inTotal.Where(o => !o.IsOptional && !o.IsIncludedInOption).Sum(o => o.TotalHT),
				TotalHTOptionsSelectionees = inTotal.Where(o => o.IsOptional || o.IsIncludedInOption).Sum(o => o.TotalHT),
				TotalHTOptionsNonSelectionees = withAmount.Where(o => !o.IsIncludedInTotal).Sum(o => o.TotalHT),

				HasRemises = totalRemises != 0,
				TotalHTAvantRemises = inTotal.Sum(o => o.TotalHTBeforeDiscount ?? o.TotalHT),
				TotalHTRemises = totalRemises,
				TotalHTApresRemises = totalHT,

				TotalHT = totalHT,
				TotalTVA = totalTVA,
				TotalTTC = totalHT + totalTVA,
				VATCalculs = vatCalculs
			};
		}
	}
}
