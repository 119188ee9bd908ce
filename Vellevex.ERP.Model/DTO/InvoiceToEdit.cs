/*
 * Editable invoice with two customer sides, contractor and billing, each given as customer,
 * address and Entete text. It also holds the number, state, dates, notes, totals, RIB and export
 * links. Lines, attached files and invoice-specific files sit in three lists whose item types each
 * carry InvoiceId. IsCredit and IsAcompteClient are plain flags.
 */
using System;
using System.Collections.Generic;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceToEdit
    {
        public int? Id { get; set; }
        public int? QuotationId { get; set; }
        public CustomerToList Customer_Contractor { get; set; }
        public AddressToList Address_Contractor { get; set; }
        public string Entete_Contractor { get; set; }
        public CustomerToList Customer_Billing { get; set; }
        public AddressToList Address_Billing { get; set; }
        public string Entete_Billing { get; set; }
        public string InvoiceNumber { get; set; }
        public InvoiceState State { get; set; }
        public DateTime? StateDate { get; set; }
        public int? PaymentModeId { get; set; }
        public string CustomerHeader { get; set; }
        public string PublicNote { get; set; }
        public string PrivateNote { get; set; }
        /// <summary>
        /// ArticlesTotalHT is held apart from TotalHT. Nothing in this class computes either value
        /// from InvoiceLines.
        /// </summary>
        public decimal? ArticlesTotalHT { get; set; }
        public decimal? TotalHT { get; set; }
        public decimal? TotalVAT { get; set; }
        public decimal? TotalTTC { get; set; }
        public int? RibId { get; set; }
        public DateTime? SendingDate { get; set; }
        public DateTime? DueDate { get; set; }
        public string InvoiceObject { get; set; }
        /// <summary>
        /// Names one stored file by id, separate from the InvoiceAppFiles list.
        /// </summary>
        public int? OriginalAppFileId { get; set; }
        public bool IsCredit { get; set; }
        public bool IsAcompteClient { get; set; }
        public List<InvoiceLineToEdit> InvoiceLines { get; set; }
        public List<InvoiceAppFileToEdit> InvoiceAppFiles { get; set; }
        public List<InvoiceSpecificAppFileToEdit> InvoiceSpecificAppFiles { get; set; }
        public int? ExportId { get; set; }
    }
}
