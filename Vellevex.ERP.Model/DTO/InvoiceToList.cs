/*
 * Invoice list row. From stored totals, state and dunning history it works out the billing display
 * names, the unpaid balance, the latest reminder and the next dunning level due. SetDunningState
 * must be called with the settings list before DunningToApply is read; it is the only member that
 * writes that field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceToList : ObjectWithId
    {
        public int? QuotationId { get; set; }
        public string QuotationNumber { get; set; }
        public int? CustomerId_Contractor { get; set; }
        public string Customer_Contractor_LegalStatus { get; set; }
        public string Customer_Contractor_Name { get; set; }
        public string Customer_Contractor_CustomerCode { get; set; }
        public int? CustomerId_Billing { get; set; }
        public string Customer_Billing_LegalStatus { get; set; }
        public string Customer_Billing_Name { get; set; }
        public string Customer_Billing_CustomerCode { get; set; }
        public string Customer_Billing_Display => this.Customer_Billing_LegalStatus + " " + this.Customer_Billing_Name;
        public string Entete_Billing { get; set; }
        public string Entete_Billing_ZipCode { get; set; }
        public string Entete_Billing_City { get; set; }
        public string InvoiceNumber { get; set; }
        public InvoiceState State { get; set; }
        public DateTime? StateDate { get; set; }
        public PaymentModeToList PaymentMode { get; set; }
        public string CustomerHeader { get; set; }
        public string PublicNote { get; set; }
        public string PrivateNote { get; set; }
        public Boolean HasPrivateNote { get => !String.IsNullOrWhiteSpace(this.PrivateNote); }
        public decimal? ArticlesTotalHT { get; set; }
        public decimal? TotalHT { get; set; }
        public decimal? TotalVAT { get; set; }
        public decimal? TotalTTC { get; set; }
        public int? RibId { get; set; }
        public DateTime? SendingDate { get; set; }
        public DateTime? DueDate { get; set; }
        public string InvoiceObject { get; set; }
        public int? OriginalAppFileId { get; set; }
        public Boolean IsCredit { get; set; }
        public Boolean IsAcompteClient { get; set; }
        public int? ExportId { get; set; }
        public decimal? Regulation_TotalAmount { get; set; }
        public DateTime? Regulation_LastDateRef { get; set; }
        /// <summary>
        /// The contractor is mentioned only when the billing and contractor ids differ. Two null
        /// ids count as equal and show only the billing name.
        /// </summary>
        public string Customer_Display
        {
            get
            {
                if (this.CustomerId_Billing != this.CustomerId_Contractor)
                    return this.Customer_Billing_Name + " pour le compte de " + this.Customer_Contractor_Name;
                else
                    return this.Customer_Billing_Name;
            }
        }
        /// <summary>
        /// Sent or late invoices return TotalTTC minus the amount paid, with nulls read as 0; for
        /// example 1200 minus 1000 gives 200. Settled invoices return the difference only when it
        /// is non-zero, and any other state returns null.
        /// </summary>
        public decimal? Regulation_RemainingAmount
        {
            get
            {
                if (this.State == InvoiceState.Envoye || this.State == InvoiceState.Retard_Paiement)
                    return (this.TotalTTC.GetValueOrDefault() - this.Regulation_TotalAmount.GetValueOrDefault());
                else if (this.State == InvoiceState.Regle)
                {
                    decimal remainingAmount = (this.TotalTTC.GetValueOrDefault() - this.Regulation_TotalAmount.GetValueOrDefault());
                    if (remainingAmount != 0)
                    {
                        return remainingAmount;
                    }
                    return null;
                }
                return null;
            }
        }

        public IEnumerable<InvoiceDunningToList> Dunnings { get; set; }
        public InvoiceDunningSettingsToEdit DunningToApply { get; set; }
        public InvoiceDunningToList LastDunning
        {
            // Most recent dunning by SendingDate. Null dates sort last in descending order, and a
            // null Dunnings list gives null.
            get => Dunnings?.OrderByDescending(o => o.SendingDate)?.FirstOrDefault();
        }
        public string LastDunningInfo
        {
            get
            {
                InvoiceDunningToList lastDunning = this.LastDunning;
                if (lastDunning != null)
                    return $"{lastDunning.Title} le {lastDunning.SendingDate:d}";
                else
                    return null;
            }
        }
        /// <summary>
        /// Acts only on sent or late invoices whose due date has passed. It finds the highest level
        /// already sent, where null levels count as 0. It then picks the lowest setting above that
        /// level and applies it once the due date plus that setting's delay has been reached.
        /// Example: due 10 days ago, level 1 already sent, level 2 has a 15-day delay, so nothing
        /// is applied yet. Otherwise DunningToApply is left as it was.
        /// </summary>
        public void SetDunningState(IEnumerable<InvoiceDunningSettingsToEdit> dunningSettings)
        {
            if ((this.State == InvoiceState.Envoye || this.State == InvoiceState.Retard_Paiement) && this.DueDate.HasValue && dunningSettings != null)
            {
                if (DateTime.Today >= this.DueDate.Value)
                {
                    int maxLevelDunnings = 0;
                    if (this.Dunnings != null)
                    {
                        if (this.Dunnings.Count(o => o.DunningLevel.HasValue) > 0)
                            maxLevelDunnings = this.Dunnings.Select(o => o.DunningLevel.GetValueOrDefault()).Distinct().Max();
                    }
                    InvoiceDunningSettingsToEdit dunning = dunningSettings.OrderBy(o => o.DunningLevel).FirstOrDefault(o => o.DunningLevel > maxLevelDunnings);
                    if (dunning != null)
                    {
                        if (this.DueDate.Value.AddDays(dunning.DelayInDays) <= DateTime.Today)
                        {
                            this.DunningToApply = dunning;
                        }
                    }
                }
            }
        }
    }
}
