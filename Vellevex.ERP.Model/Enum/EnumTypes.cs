/*
 * Declares the enumerations shared by the model: quotation and invoice states, document print and
 * layout options, counter reset periods, error codes, fuel, kit, stock movement, transfer and
 * conflict kinds. Several enums give two or more names to one number, so each spelling stands for
 * the same integer value. Only some members carry a Description attribute, which holds a French
 * label.
 */
using System.ComponentModel;

namespace Vellevex.ERP.Model.Enum
{
	// Les valeurs voyagent en entier (JSON) : deux orthographes d'un même état ont le même numéro.

	public enum QuotationState
	{
		Neutre = 0, NONE = 0,
		/// <summary>
		/// State 1 has five names that are equal as values, so QuotationState.Draft ==
		/// QuotationState.PROPOSAL is true and either spelling can be compared or stored.
		/// </summary>
		[Description("Proposition")] PROPOSAL = 1, Draft = 1, Composition = 1, Composing = 1, CreationInProgress = 1,
		[Description("En attente")] WAITING = 2, Sent = 2,
		[Description("Signé")] SIGNED = 3, Accepted = 3,
		Invoiced = 4,
		[Description("Réalisé")] ACHIEVED = 5, Terminated = 5,
		[Description("Rompu")] BROKEN = 6, Refused = 6,
		Cancelled = 7,
		Closed = 8,
		Delivery = 9,
		/// <summary>
		/// Set explicitly to 12 rather than following Delivery, so the value does not depend on the
		/// position of the member.
		/// </summary>
		[Description("Chiffré")] PRICED = 12,
	}

	public enum InvoiceState
	{
		Projet = 0, Créée = 0, Waiting = 0,
		Facturée = 1, Generated = 1,
		Envoye = 2,
		Retard_Paiement = 3,
		Regle = 4,
	}

	public enum DocumentType { Quotation, Invoice, Avoir, InvoiceDunning, Payment }

	public enum DocumentPrintType { Preview, Final, Pdf, TryPdfThenOpen }

	public enum DocumentHeaderDisposition { LogoLeftTextBellow, LogoLeftImageBellow, LogoRightTextBellow, LogoRightImageBellow }

	public enum DocumentFooterDisposition { ImageLeft, ImageRight }

	public enum CounterInitialisationMode
	{
		Never = 0,
		Year = 1, CalendarYear = 1,
		Month = 2,
		FiscalYearStart = 3,
		FiscalYearEnd = 4,
		FiscalYear = 5,
		Quarterly = 6,
		HalfYearly = 7,
	}

	public enum ErrorCode { Unknown, SqlException, Authentication, Exception, CheckForUpdate, GeneralError }

	public enum FuelType
	{
		/// <summary>
		/// The three spellings of diesel share 0, which is also the default value of any FuelType
		/// field that is never assigned.
		/// </summary>
		Gasoil = 0, GasOil = 0, Diesel = 0,
		Super = 1, Sp95 = 1,
		Electrique = 2, Electricity = 2,
		Gaz = 3, GNV = 3,
	}

	public enum KitState { Incomplete, Complete }

	/// <summary>
	/// Members are numbered by position from 0 (Output = 0, VSE = 12), so inserting or reordering
	/// members changes the integers already stored or sent.
	/// </summary>
	public enum MovementType { Output, DefinitiveOutput, Input, InitialInput, StoreToKit, KitToStore, Transfert, Inventory, Reintegration, Liquidation, Import, Export, VSE }

	public enum UnitType { }

	/// <summary>-1 : utilisateur inactif</summary>
	public enum UserType { DomainUser, StandaloneUser }

	/// <summary>Position du droit dans la chaîne Rights (à partir de 1)</summary>
	public enum ApplicationAccess { WebAccessToAllEvents = 1 }

	public enum DownloadState { InPreparation }

	public enum UploadState { InPreparation }

	public enum LongTaskState { }

	public enum ReservationConflictState { NoConflict, Warning, Conflict }

	public enum NomenclatureOrKitConflictType { }
}
