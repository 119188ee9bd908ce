/*
 * Editable quotation line. It links to an article, a nomenclature simulation, a nomenclature, its
 * alternate and a kit, and holds level and index, quantity, VAT rate, prices, discount, totals,
 * option flags and layout settings.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class QuotationLineToEdit
    {
        public int? Id { get; set; }
        public int? QuotationId { get; set; }
        public int? ArticleId { get; set; }
        public int? NomenclatureSimulationId { get; set; }
        public int? NomenclatureId { get; set; }
        public int? AlternateNomenclatureId { get; set; }
        public int? KitId { get; set; }
        public short? LineLevel { get; set; }
        public string LineLevelText { get; set; }
        public string Code { get; set; }
        public string Designation { get; set; }
        public decimal? Quantity { get; set; }
        public VATRateToList VATRate { get; set; }
        public string Unity { get; set; }
        /// <summary>
        /// Two unit prices are kept, a calculated one and a forced one. This class does not choose
        /// between them.
        /// </summary>
        public decimal? UnitPriceCalculated { get; set; }
        public decimal? UnitPriceForced { get; set; }
        public decimal? DiscountValueHT { get; set; }
        public decimal? TotalHT { get; set; }
        public decimal? TotalVAT { get; set; }
        public decimal? TotalTTC { get; set; }
        public short LineIndex { get; set; }
        public bool IsOptional { get; set; }
        public bool IsOptionalSelected { get; set; }
        public bool HasSubTotal { get; set; }
        public int? NbLineBreakBefore { get; set; }
        public int? NbLineBreakAfter { get; set; }
        /// <summary>
        /// Has no initializer, so it starts false, unlike the true default on InvoiceLineToEdit.
        /// </summary>
        public bool IsIncludedInTotal { get; set; }
        public bool IsIncludedInOption { get; set; }
    }
}
