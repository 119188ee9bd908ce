/*
 * Supplies French display labels for several enums. They come either as value-label tuple lists
 * for pickers or as extension methods that map one value to its text. A further method merges
 * reservation conflict states.
 */
using System.ComponentModel.DataAnnotations;

namespace Vellevex.ERP.Model.Enum
{
	public static class Enums
	{
		/// <summary>
		/// The getter builds a new five-entry array on every read, so no caller shares or alters
		/// another caller's list.
		/// </summary>
		public static IReadOnlyList<Tuple<CounterInitialisationMode, string>> CounterInitialisationModeValues { get => new Tuple<CounterInitialisationMode, string>[] {
			new(CounterInitialisationMode.Never, "jamais"),
			new(CounterInitialisationMode.Year, "tous les ans"),
			new(CounterInitialisationMode.Month, "tous les mois"),
			new(CounterInitialisationMode.FiscalYearStart, "au début de l'exercice"),
			new(CounterInitialisationMode.FiscalYearEnd, "à la fin de l'exercice"),
		}; }

		public static List<Tuple<DocumentFooterDisposition, string>> DocumentFooterDisposition_GetAll()
			=> new List<Tuple<DocumentFooterDisposition, string>>() {
				new Tuple<DocumentFooterDisposition, string> (DocumentFooterDisposition.ImageLeft, "Image à gauche"),
				new Tuple<DocumentFooterDisposition, string> (DocumentFooterDisposition.ImageRight, "Image à droite")
		};

		public static List<Tuple<DocumentHeaderDisposition, string>> DocumentHeaderDisposition_GetAll()
			=> new List<Tuple<DocumentHeaderDisposition, string>> () {
			    new (DocumentHeaderDisposition.LogoLeftTextBellow, "Logo à gauche, texte en dessous"),
				new (DocumentHeaderDisposition.LogoLeftImageBellow, "Logo à gauche, image en dessous"),
				new (DocumentHeaderDisposition.LogoRightTextBellow, "Logo à droite, texte en dessous"),
				new (DocumentHeaderDisposition.LogoRightImageBellow, "Logo à droite, image en dessous")
			};


		public static List<Tuple<DocumentType, string>> DocumentType_GetAll()
			=> new List<Tuple<DocumentType, string>> () {
				new (DocumentType.Quotation, "Devis"),
				new (DocumentType.Invoice, "Facture"),
				new (DocumentType.Avoir, "Avoir"),
				new (DocumentType.InvoiceDunning, "Relance")
			};

		/// <summary>
		/// Any value not listed falls back to "(Aucun)".
		/// </summary>
		public static string GetDescription(this ErrorCode enumValue)
			=> enumValue switch
			{
				ErrorCode.Unknown => "Erreur inconnue",
				ErrorCode.SqlException => "Erreur liée à l'instance SQL Server",
				ErrorCode.Authentication => "Erreur lors de l'authentification",
				ErrorCode.Exception => "Erreur générique (Exception)",
				ErrorCode.CheckForUpdate => "Erreur lors de la vérification des mises à jour",
				_ => "(Aucun)",
			};

		/// <summary>
		/// Each tuple holds the value, its designation, its unit per 100 km and its base unit, all
		/// computed by the extension methods below. The array is rebuilt on every read.
		/// </summary>
		public static IReadOnlyList<Tuple<FuelType, string, string, string>> FuelTypes
		{
			get => new Tuple<FuelType, string, string, string>[] {
				new(FuelType.Gasoil, FuelType.Gasoil.GetDesignation(), FuelType.Gasoil.GetUnite(), FuelType.Gasoil.GetUniteBase()),
				new(FuelType.Super, FuelType.Super.GetDesignation(), FuelType.Super.GetUnite(), FuelType.Super.GetUniteBase()),
				new(FuelType.Electrique, FuelType.Electrique.GetDesignation(), FuelType.Electrique.GetUnite(), FuelType.Electrique.GetUniteBase()),
				new(FuelType.Gaz, FuelType.Gaz.GetDesignation(), FuelType.Gaz.GetUnite(), FuelType.Gaz.GetUniteBase())
			};
		}
		/// <summary>
		/// Electrique gives "kWh/100kms" and every other value gives "L/100kms".
		/// </summary>
		public static string GetUnite(this FuelType fuelType)
	=> fuelType.GetUniteBase() + "/100kms";

		public static string GetUniteBase(this FuelType fuelType)
			=> fuelType == FuelType.Electrique ? "kWh" : "L";

		/// <summary>
		/// Any value not listed gives an empty string.
		/// </summary>
		public static string GetDesignation(this FuelType fuelType)
			=> fuelType switch
			{
				FuelType.Gasoil => "Gasoil",
				FuelType.Super => "Super",
				FuelType.Electrique => "Électrique",
				FuelType.Gaz => "Gaz",
				_ => string.Empty,
			};

		/// <summary>
		/// Any value other than Incomplete or Complete reads as "Vide".
		/// </summary>
		public static string GetDescription(this KitState kitState)
			=> kitState switch
			{
				KitState.Incomplete => "Incomplet",
				KitState.Complete => "Complet",
				_ => "Vide",
			};

		public static string GetDescription(this MovementType enumValue)
			=> enumValue switch
			{
				MovementType.Output => "Utilisation",
				MovementType.DefinitiveOutput => "Sortie définitive",
				MovementType.Input => "Retour",
				MovementType.InitialInput => "Entrée initiale",
				MovementType.StoreToKit => "Déplacement magasin vers kit",
				MovementType.KitToStore => "Déplacement kit vers magasin",
				_ => "(Aucun)",
			};

		/// <summary>
		/// Keeps the more severe of the two states, in the order NoConflict, Warning, Conflict.
		/// Example: Warning merged with NoConflict stays Warning, Warning merged with Conflict
		/// becomes Conflict, and Conflict never goes down.
		/// </summary>
		public static ReservationConflictState UpdateReservationConflictState(this ReservationConflictState currentState, ReservationConflictState stateToMerge)
		{
			var newState = currentState;

			switch (currentState)
			{
				// From NoConflict, the incoming state is taken as is, whatever it is.
				case ReservationConflictState.NoConflict:
					newState = stateToMerge;
					break;
				case ReservationConflictState.Warning:
					if (stateToMerge == ReservationConflictState.Conflict) newState = stateToMerge;
					break;
				case ReservationConflictState.Conflict:
					newState = ReservationConflictState.Conflict;
					break;
				// A current state outside the three listed is returned unchanged.
				default:
					break;
			}

			return newState;
		}
	}
}
