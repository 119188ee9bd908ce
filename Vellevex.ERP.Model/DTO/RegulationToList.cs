
/*
 * One payment row, with data flattened from the document it settles. That document is the row's
 * own invoice, a quotation deposit along with that quotation's customers and invoice, or an
 * invoice settled together with a credit note. The two nullable ids decide which case applies. The
 * display members then choose the matching amount, invoice number and billing customer code by
 * falling back across these flattened sources.
 */
namespace Vellevex.ERP.Model.DTO;

public class RegulationToList : ObjectWithId {
	/// <summary>
	/// Facture liée au règlement
	/// </summary>
	public int? InvoiceId { get; set; }

	/// <summary>
	/// Acompte lié au règlement
	/// </summary>
	public int? QuotationId { get; set; }

	/// <summary>
	/// Rib lié au règlement
	/// </summary>
	public int? RibId { get; set; }

	/// <summary>
	/// Nom du Rib lié au règlement
	/// </summary>
	public string RibName { get; set; }

	/// <summary>
	/// Facture liée à la facture du règlement  
	/// </summary>
	public int? InvoiceIdForRegulation { get; set; }
	
	/// <summary>
	/// Montant du règlement 
	/// </summary>
	public decimal Amount { get; set; }

	/// <summary>
	/// Montant du règlement automatique 
	/// </summary>
	public bool IsAutomatic { get; set; }

	/// <summary>
	/// Référence du règlement
	/// </summary>
	public string Reference { get; set; }

	/// <summary>
	/// Commentaire du règlement
	/// </summary>
	public string Comment { get; set; }

	/// <summary>
	/// Date du règlement    
	/// </summary>
	public DateTime DateRef { get; set; }

	public string InvoiceNumber { get; set; }

	public decimal? InvoiceTotalHT { get; set; }    
	public decimal? InvoiceTotalVAT { get; set; }    
	public decimal? InvoiceTotalTTC { get; set; }

	#region Customer Invoice
	public int? CustomerId_Contractor { get; set; }    
	public string Customer_Contractor_LegalStatus { get; set; }    
	public string Customer_Contractor_Name { get; set; }    
	public string Customer_Contractor_CustomerCode { get; set; }

	public int? CustomerId_Billing { get; set; }    
	public string Customer_Billing_LegalStatus { get; set; }    
	public string Customer_Billing_Name { get; set; }    
	public string Customer_Billing_CustomerCode { get; set; }
	#endregion

	public string InvoiceForRegulationNumber { get; set; }

	public decimal? InvoiceForRegulationTotalTTC { get; set; }

	#region Quotation
	public string QuotationNumber { get; set; }

	public decimal? QuotationTotalHT { get; set; }    
	public decimal? QuotationTotalVAT { get; set; }    
	public decimal? QuotationTotalTTC { get; set; }

	#region Customer Quotation
	/// <summary>
	/// These are the customers of the linked quotation. Its billing code is the second fallback for
	/// the displayed billing customer code.
	/// </summary>
	public int? Quotation_CustomerId_Contractor { get; set; }
	public string Quotation_Customer_Contractor_LegalStatus { get; set; }
	public string Quotation_Customer_Contractor_Name { get; set; }
	public string Quotation_Customer_Contractor_CustomerCode { get; set; }

	public int? Quotation_CustomerId_Billing { get; set; }
	public string Quotation_Customer_Billing_LegalStatus { get; set; }
	public string Quotation_Customer_Billing_Name { get; set; }
	public string Quotation_Customer_Billing_CustomerCode { get; set; }
	#endregion
	#region Invoice
	/// <summary>
	/// This is the invoice raised from the linked quotation. Its number is used for
	/// InvoiceNumberToDisplay when InvoiceNumber is null.
	/// </summary>
	public int? Quotation_InvoiceId { get; set; }
	public string Quotation_Invoice_InvoiceNumber { get; set; }

	public decimal? Quotation_InvoiceTotalHT { get; set; }
	public decimal? Quotation_InvoiceTotalVAT { get; set; }
	public decimal? Quotation_InvoiceTotalTTC { get; set; }

	#region Customer Invoice
	/// <summary>
	/// These are the customers of that invoice. Its billing code is the last fallback for the
	/// displayed billing customer code.
	/// </summary>
	public int? Quotation_Invoice_CustomerId_Contractor { get; set; }
	public string Quotation_Invoice_Customer_Contractor_LegalStatus { get; set; }
	public string Quotation_Invoice_Customer_Contractor_Name { get; set; }
	public string Quotation_Invoice_Customer_Contractor_CustomerCode { get; set; }

	public int? Quotation_Invoice_CustomerId_Billing { get; set; }
	public string Quotation_Invoice_Customer_Billing_LegalStatus { get; set; }
	public string Quotation_Invoice_Customer_Billing_Name { get; set; }
	public string Quotation_Invoice_Customer_Billing_CustomerCode { get; set; }
	#endregion

	#endregion

	#endregion

	/// <summary>
	/// Any QuotationId marks a deposit. This flag is checked first wherever a case is chosen, so it
	/// wins even when InvoiceIdForRegulation is also set.
	/// </summary>
	public bool IsAcompte => this.QuotationId.HasValue;
	public bool IsSoldeFactureAvecAvoir => this.InvoiceIdForRegulation.HasValue;
	/// <summary>
	/// This is true only when neither id is set. The three flags together cover every row, but the
	/// first two can both be true.
	/// </summary>
	public bool IsReglementFacture => this.QuotationId.HasValue == false && this.InvoiceIdForRegulation.HasValue == false;

	public string InvoiceNumberToDisplay => this.InvoiceNumber ?? this.Quotation_Invoice_InvoiceNumber;

	/// <summary>
	/// This uses the same precedence. For example, QuotationId 12 with QuotationTotalTTC 1200
	/// returns 1200 whatever the invoice totals are. With only InvoiceIdForRegulation set, it
	/// returns InvoiceForRegulationTotalTTC. Otherwise it returns the row's own InvoiceTotalTTC,
	/// which can be null.
	/// </summary>
	public decimal? PieceTotalTTCToDisplay {
		get {
			if (IsAcompte) return QuotationTotalTTC;
			if (IsSoldeFactureAvecAvoir) return InvoiceForRegulationTotalTTC;
			return InvoiceTotalTTC;
		}
	}

	/// <summary>
	/// NumeroClient
	/// </summary>
	public string Customer_Billing_CustomerCodeToDisplay => this.Customer_Billing_CustomerCode ?? this.Quotation_Customer_Billing_CustomerCode ?? this.Quotation_Invoice_Customer_Billing_CustomerCode;
}
