/*
 * Flat invoice header prepared for accounting export, with dates, number, totals, payment mode id,
 * a credit flag and the billing customer's id, legal status, name, customer code and accounting
 * code.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceToExport
    {
        public int? InvoiceId { get; set; }
        public DateTime? SendingDate { get; set; }
        public DateTime? DueDate { get; set; }
        public string? InvoiceNumber { get; set; }
        public decimal? TotalHT { get; set; }
        public decimal? TotalVAT { get; set; }
        public decimal? TotalTTC { get; set; }
        public int? PaymentModeId { get; set; }
        public bool IsCredit { get; set; }
        public int? CustomerId_Billing { get; set; }
        public string? Customer_Billing_LegalStatus { get; set; }
        public string? Customer_Billing_Name { get; set; }
        public string? Customer_Billing_CustomerCode { get; set; }
        public string? Customer_Billing_AccountingCode { get; set; }
    }
}
