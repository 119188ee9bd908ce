/*
 * Gathers one quotation's state, event schedule and delivery place for kit assignment, with its
 * lines held in Details. The constructor copies these values from an EvenementArticleToList and
 * leaves Details empty for a caller to fill. EvenementDebut and EvenementFin derive the overall
 * span from the stored dates each time they are read.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BPlanArticle_EventToAffect : ObservableObject
{
	/// <summary>
	/// These are plain auto-properties, so despite the ObservableObject base they raise no change
	/// notification.
	/// </summary>
	public int? QuotationId { get; set; }
	public string? QuotationNumber { get; set; }
	public QuotationState? State { get; set; }

	public DateTime? StateDate { get; set; }

	/// <summary>
	/// Earliest of ManifestationDebut and MontageDebut, with a null one ignored by Min, and null
	/// only when both are null. For example, a montage starting two days before the show yields
	/// MontageDebut.
	/// </summary>
	public DateTime? EvenementDebut => ManifestationDebut == null && MontageDebut == null ? null : new List<DateTime?>() { ManifestationDebut, MontageDebut }.Min();
	/// <summary>
	/// Latest of ManifestationFin and DemontageFin, with nulls ignored, so a dismantling that ends
	/// after the show yields DemontageFin.
	/// </summary>
	public DateTime? EvenementFin => ManifestationFin == null && DemontageFin == null ? null : new List<DateTime?>() { ManifestationFin, DemontageFin }.Max();

	#region Général

	public int? ManifestationTypeId { get; set; }
	public string? ManifestationType_Intitule { get; set; }
	public DateTime? ManifestationDebut { get; set; }
	public DateTime? ManifestationFin { get; set; }

	public DateTime? MontageDebut { get; set; }
	public DateTime? MontageFin { get; set; }

	public DateTime? DemontageDebut { get; set; }
	public DateTime? DemontageFin { get; set; }

	public DateTime? PreparationDate { get; set; }

	// Livraison
	public string? Entete_Delivery { get; set; }
	public int? AddressId_Delivery { get; set; }
	public string? Delivery_ZipCode { get; set; }
	public string? Delivery_City { get; set; }

	#endregion

	#region Articles

	public List<BPlanArticle_EventDetailToAffect> Details { get; set; }

	#endregion

	public BPlanArticle_EventToAffect() =>
		Details = new List<BPlanArticle_EventDetailToAffect>();
	/// <summary>
	/// Chains to the parameterless constructor so Details exists. MontageFin, DemontageDebut and
	/// PreparationDate are not copied here and stay null.
	/// </summary>
	public BPlanArticle_EventToAffect(EvenementArticleToList evenement) : this()
	{
		QuotationId = evenement.Id;
		QuotationNumber = evenement.QuotationNumber;
		State = evenement.State;
		StateDate = evenement.StateDate;
		ManifestationTypeId = evenement.ManifestationTypeId;
		ManifestationType_Intitule = evenement.ManifestationType_Intitule;
		ManifestationDebut = evenement.ManifestationDebut;
		ManifestationFin = evenement.ManifestationFin;
		MontageDebut = evenement.MontageDebut;
		DemontageFin = evenement.DemontageFin;
		Entete_Delivery = evenement.Entete_Delivery;
		AddressId_Delivery = evenement.AddressId_Delivery;
		Delivery_ZipCode = evenement.Delivery_ZipCode;
		Delivery_City = evenement.Delivery_City;
	}
}
