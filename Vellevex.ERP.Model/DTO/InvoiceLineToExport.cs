/*
 * Flat invoice line prepared for accounting export, holding invoice dates and number, the article
 * or nomenclature it came from with their codes and accounting codes, and HT, VAT and TTC totals.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceLineToExport
    {
        public int? InvoiceId { get; set; }
        public int? InvoiceLineId { get; set; }
        public DateTime? SendingDate { get; set; }
        public DateTime? DueDate { get; set; }
        public string? InvoiceNumber { get; set; }
        public int? ArticleId { get; set; }
        public string? Article_Code { get; set; }
        public string? Article_Name { get; set; }
        public string? Article_AccountingCode { get; set; }
        public int? NomenclatureId { get; set; }
        public string? Nomenclature_Name { get; set; }
        public string? Nomenclature_Designation { get; set; }
        public string? Nomenclature_AccountingCode { get; set; }
        public string? Code { get; set; }
        public string? Designation { get; set; }
        public decimal? TotalHT { get; set; }
        public decimal? TotalVAT { get; set; }
        public decimal? TotalTTC { get; set; }
        public int? VATRateId { get; set; }

        /// <summary>
        /// The article's accounting code wins, then the nomenclature's; when both are null a fixed
        /// default code is used.
        /// </summary>
        public string LineAccountingCode => Article_AccountingCode ?? Nomenclature_AccountingCode ?? "70610000";
    }
}
