using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.Model.DTO;

/// <summary>
/// Flat list row for a quotation. The names and cities are stored as separate columns, and the
/// display properties combine them.
/// </summary>
public class QuotationToList : CompleteQuotationToListBase {
	#region Contractants

	/// <summary>
	/// Customer Contractor (Loueur)
	/// </summary>
	public int? CustomerId_Contractor { get; set; }
	/// <summary>
	/// Customer Contractor Legal Status
	/// </summary>
	public string Customer_Contractor_LegalStatus { get; set; }
	/// <summary>
	/// Customer Contractor Name (or First Name + Last Name if null)
	/// </summary>
	public string Customer_Contractor_Name { get; set; }
	/// <summary>
	/// Customer Contractor Customer Code
	/// </summary>
	public string Customer_Contractor_CustomerCode { get; set; }

	/// <summary>
	/// Customer Billing (Loueur)
	/// </summary>
	public int? CustomerId_Billing { get; set; }
	/// <summary>
	/// Customer Billing Legal Status
	/// </summary>
	public string Customer_Billing_LegalStatus { get; set; }
	/// <summary>
	/// Customer Billing Name (or First Name + Last Name if null)
	/// </summary>
	public string Customer_Billing_Name { get; set; }
	/// <summary>
	/// Customer Billing Customer Code
	/// </summary>
	public string Customer_Billing_CustomerCode { get; set; }

	#endregion

	#region Adresse Livraison

	/// <summary>
	/// Address Id
	/// </summary>
	public int? AddressId_Delivery { get; set; }
	/// <summary>
	/// Name (if no address, displayname if not)
	/// </summary>
	public string Entete_Delivery { get; set; }
	/// <summary>
	/// City on Quotation, if no one, City of Address
	/// </summary>
	public string Entete_Delivery_City { get; set; }
	/// <summary>
	/// City on Quotation, if no one, ZipCode of Address
	/// </summary>
	public string Entete_Delivery_ZipCode { get; set; }
	/// <summary>
	/// Address ZipCode
	/// </summary>
	public string Delivery_ZipCode { get; set; }
	/// <summary>
	/// Address City
	/// </summary>
	public string Delivery_City { get; set; }

	/// <summary>
	/// Info to Display : Entete_Delivery_City ?? Delivery_City
	/// </summary>
	public string Delivery_City_Display => Entete_Delivery_City ?? Delivery_City;
	
	#endregion

	#region Creator
	/// <summary>
	/// Commercial User Id
	/// </summary>
	public int? UserId { get; set; }

	public string User_FirstName { get; set; }
	public string User_LastName { get; set; }

	/// <summary>
	/// Only initials are shown, built from first and last name.
	/// </summary>
	public string Creator_Display => StringExtensions.GetInitiales(User_FirstName, User_LastName);


	/// <summary>
	/// Seller User Id
	/// </summary>
	public int? SellerUserId { get; set; }

	public string SellerUser_FirstName { get; set; }
	public string SellerUser_LastName { get; set; }

	/// <summary>
	/// Seller initials follow the same rule as the creator.
	/// </summary>
	public string Seller_Display => StringExtensions.GetInitiales(SellerUser_FirstName, SellerUser_LastName);

	#endregion
	
	#region Infos de type de document

	/// <summary>
	/// Quotation Number in Database
	/// </summary>
	public string QuotationNumber { get; set; }
	/// <summary>
	/// Quotation State
	/// </summary>
	public QuotationState State { get; set; }
	/// <summary>
	/// State Date of Quotation
	/// </summary>
	public DateTime? StateDate { get; set; }

	/// <summary>
	/// Payment Mode linked to Quotation
	/// </summary>
	public PaymentModeToList PaymentMode { get; set; }
	
	/// <summary>
	/// Customer Header for Quotation (complete address)
	/// </summary>
	public string CustomerHeader { get; set; }
	
	/// <summary>
	/// Public Note on Quotation
	/// </summary>
	public string PublicNote { get; set; }
	/// <summary>
	/// Private Note on Quotation
	/// </summary>
	public string PrivateNote { get; set; }
	
	/// <summary>
	/// Articles Total HT
	/// </summary>
	public decimal? ArticlesTotalHT { get; set; }
	/// <summary>
	/// Quotation TOTAL HT
	/// </summary>
	public decimal? TotalHT { get; set; }
	/// <summary>
	/// Quotation TOTAL VAT
	/// </summary>
	public decimal? TotalVAT { get; set; }
	/// <summary>
	/// Quotation TOTAL TTC
	/// </summary>
	public decimal? TotalTTC { get; set; }
	
	/// <summary>
	/// Sending Date
	/// </summary>
	public DateTime? SendingDate { get; set; }
	/// <summary>
	/// Quotation Validity Date
	/// </summary>
	public DateTime? ValidityDate { get; set; }

	/// <summary>
	/// The alert date takes precedence over the validity date. With neither set, MaxValue is
	/// returned so the quotation never counts as overflowed.
	/// </summary>
	public DateTime ValidityDateWithAlert {
		get {
			if (AlertDate!=null) return AlertDate.Value;
			if (ValidityDate!=null) return ValidityDate.Value;
			return DateTime.MaxValue;
		}
	}

	/// <summary>
	/// The quotation counts as overflowed on the day itself, not only after. For example, a
	/// validity date of today with any time is already true.
	/// </summary>
	public bool IsValidityDateOverflow => ValidityDateWithAlert.Date <= DateTime.Today.Date;

	#endregion

	#region Manifestation
	/// <summary>
	/// Manifestation Type
	/// </summary>
	public ManifestationTypeToList ManifestationType { get; set; }
	/// <summary>
	/// Manifestation Debut
	/// </summary>
	public DateTime? ManifestationDebut { get; set; }
	/// <summary>
	/// Manifestation Fin
	/// </summary>
	public DateTime? ManifestationFin { get; set; }
	/// <summary>
	/// Montage 
	/// </summary>
	public DateTime? MontageDebut { get; set; }
	/// <summary>
	/// Montage 
	/// </summary>
	public DateTime? MontageFin { get; set; }
	/// <summary>
	/// Démontage
	/// </summary>
	public DateTime? DemontageDebut { get; set; }
	/// <summary>
	/// Démontage
	/// </summary>
	public DateTime? DemontageFin { get; set; }
	/// <summary>
	/// Préparation
	/// </summary>
	public DateTime? PreparationDate { get; set; }
	/// <summary>
	/// Label built from the manifestation type (trimmed) or "Évènement", followed by dates in the
	/// application culture's short date format. Start and end order is not checked, so a start
	/// after the end still gives "du start au end".
	/// </summary>
	public string ManifestationDescription {
		get {
			// Valeur par défaut
			string description = "Évènement";

			// Usage du type de manifestation
			if (this.ManifestationType is not null && !string.IsNullOrWhiteSpace(this.ManifestationType.Intitule)) description = this.ManifestationType.Intitule.Trim();

			// Ajout dates
			if (this.ManifestationFin.HasValue) { // Date fin présente
				if (this.ManifestationDebut.HasValue) {
					// Same day with different times counts as a single date.
					if (this.ManifestationDebut.Value.Date == this.ManifestationFin.Value.Date) { // Si non différenciée, date unique
						description += " le " + this.ManifestationDebut.Value.ToString("d", Constants.Globalization.ApplicationCulture);
					} else { // Date fin et début différenciées
						description += " du " + this.ManifestationDebut.Value.ToString("d", Constants.Globalization.ApplicationCulture) + " au " + this.ManifestationFin.Value.ToString("d", Constants.Globalization.ApplicationCulture);
					}
				} else { // Date début non présente, alors date fin unique
					// Only the end is known, so it is shown as a single day.
					description += " le " + this.ManifestationFin.Value.ToString("d", Constants.Globalization.ApplicationCulture);
				}
			} else if (this.ManifestationDebut.HasValue) { // Date fin non présente, alors date unique
				description += " le " + this.ManifestationDebut.Value.ToString("d", Constants.Globalization.ApplicationCulture);
			}

			// Retour
			return description;
		}
	}
	
	public string QuotationObject { get; set; }
	
	/// <summary>
	/// Quotation Original Appfile for IsRowModification is allowed
	/// </summary>
	public int? OriginalAppFileId { get; set; }
	
	/// <summary>
	/// Production Comment
	/// </summary>
	public string ProductionComment { get; set; }
	/// <summary>
	/// Has Production Comment
	/// </summary>
	public bool HasProductionComment => !string.IsNullOrWhiteSpace(ProductionComment);
	#endregion

	#region Alert
	/// <summary>
	/// Alert Date
	/// </summary>
	public DateTime? AlertDate { get; set; }
	/// <summary>
	/// State ok or not ok
	/// </summary>
	public bool AlertState { get; set; }
	/// <summary>
	/// Has Alert
	/// </summary>
	public bool? HasAlert => this.AlertDate is null ? null : (DateTime.Today >= this.AlertDate.Value.Date);
	#endregion
}

/// <summary>
/// Financial totals of the quotation's linked documents, shared by the list rows.
/// </summary>
public class CompleteQuotationToListBase : ObjectWithId {
	public decimal Advance_TotalAmount { get; set; }
	public decimal Invoice_TotalAmount { get; set; }
	public decimal CreditNote_TotalAmount { get; set; }
	public decimal Regulation_TotalAmount { get; set; }

	/// <summary>
	/// Credit notes count as money received here but are subtracted from invoices below. For
	/// example, advance 300, regulation 100, invoice 1000 and credit note 200 give 600 and 800.
	/// </summary>
	public decimal AdvReg_TotalAmount => Advance_TotalAmount + Regulation_TotalAmount + CreditNote_TotalAmount;
	public decimal InvoiceCreditNote_TotalAmount => Invoice_TotalAmount - CreditNote_TotalAmount;
}
