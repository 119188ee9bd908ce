/*
 * Holds one quotation line prepared for kit assignment as bindable state. The constructor copies
 * the line's identifiers, its main and alternate nomenclature, its quantity and its kit usage
 * percent from an EvenementDetailToList, then rebuilds the kits already assigned as editable
 * BKitInUseToEdit items. Each [ObservableProperty] field gets a generated public property that
 * raises change notification, so UI bindings follow edits made through those properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BPlanArticle_EventDetailToAffect : ObservableObject
{
	#region Properties

	[ObservableProperty]
	int? quotationLineId;

	[ObservableProperty]
	int? quotationId;

	[ObservableProperty]
	int? nomenclatureId;
	[ObservableProperty]
	int? nomenclatureTotalQty;
	[ObservableProperty]
	string? nomenclature_Name;
	[ObservableProperty]
	string? nomenclature_Color;

	[ObservableProperty]
	int? alternateNomenclatureId;
	[ObservableProperty]
	int? alternateNomenclatureTotalQty;
	[ObservableProperty]
	string? alternateNomenclature_Name;
	[ObservableProperty]
	string? alternateNomenclature_Color;

	[ObservableProperty]
	decimal? quantity;

	/// <summary>
	/// Set from the same source value as KitUsagePercent and never changed in this class, so it
	/// keeps the percent as loaded while KitUsagePercent may be edited.
	/// </summary>
	[ObservableProperty]
	decimal? initialKitUsagePercent;
	[ObservableProperty]
	decimal? kitUsagePercent;

	/// <summary>
	/// The constructor does not set Kits or SelectedKit, so both stay null until a caller supplies
	/// the choosable kits and a selection.
	/// </summary>
	[ObservableProperty] List<KitToList>? kits;
	[ObservableProperty] KitToList? selectedKit;
	[ObservableProperty] int? initialySelectedKitId;
	[ObservableProperty] int? initialySelectedAlternateNomenclatureId;

	[ObservableProperty] ObservableCollection<BKitInUseToEdit> affectedKits;

	#endregion

	#region Constructors


	public BPlanArticle_EventDetailToAffect(EvenementDetailToList evenementDetail)
	{
		QuotationLineId = evenementDetail.Id;
		QuotationId = evenementDetail.QuotationId;
		NomenclatureId = evenementDetail.NomenclatureId;
		NomenclatureTotalQty = evenementDetail.NomenclatureTotalQty;
		Nomenclature_Name = evenementDetail.Nomenclature_Name;
		Nomenclature_Color = evenementDetail.Nomenclature_Color;
		AlternateNomenclatureId = evenementDetail.AlternateNomenclatureId;
		AlternateNomenclatureTotalQty = evenementDetail.AlternateNomenclatureTotalQty;
		AlternateNomenclature_Name = evenementDetail.AlternateNomenclature_Name;
		AlternateNomenclature_Color = evenementDetail.AlternateNomenclature_Color;
		Quantity = evenementDetail.Quantity;
		InitialySelectedKitId = evenementDetail.KitId;
		// Comes from the same source as AlternateNomenclatureId, so the two start equal.
		InitialySelectedAlternateNomenclatureId = evenementDetail.AlternateNomenclatureId;

		// Assigns the generated backing field rather than the KitUsagePercent property, so no
		// PropertyChanged is raised for this value here.
		kitUsagePercent = evenementDetail.KitUsagePercent;
		InitialKitUsagePercent = evenementDetail.KitUsagePercent;

		// Always created, so AffectedKits is never null after construction and stays empty when
		// the DTO's list is null; each DTO kit is copied field by field into a new
		// BKitInUseToEdit, including its usage percent.
		AffectedKits = new ObservableCollection<BKitInUseToEdit>();
		if (evenementDetail.AffectedKits != null)
			foreach (var affectedKit in evenementDetail.AffectedKits)
				AffectedKits.Add(new BKitInUseToEdit()
				{
					Id = affectedKit.Id,
					Name = affectedKit.Name,
					Designation = affectedKit.Designation,
					IsActive = affectedKit.IsActive,
					Color = affectedKit.Color,
					Nomenclature = affectedKit.Nomenclature,
					State = affectedKit.State,
					Availability_DateBegin = affectedKit.Availability_DateBegin,
					Availability_DateEnd = affectedKit.Availability_DateEnd,
					Availability_IsAvailable = affectedKit.Availability_IsAvailable,

					UsagePercent = affectedKit.UsagePercent,
				});
	}
	#endregion
}
