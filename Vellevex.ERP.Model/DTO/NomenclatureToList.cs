namespace Vellevex.ERP.Model.DTO;

public class NomenclatureToList : ObjectWithId {  
	/// <summary>
	/// Is Nomenclature Active (if not, it cant be added)
	/// </summary>
	public bool IsActive { get; set; }
	/// <summary>
	/// Nomenclature Name
	/// </summary>
	public string Name { get; set; }
	/// <summary>
	/// Nomenclature Designation
	/// </summary>
	public string Designation { get; set; }
	/// <summary>
	/// Nomenclature Color
	/// </summary>
	public string Color { get; set; }
	/// <summary>
	/// Nomenclature Transportation Cost
	/// </summary>
	public decimal? TransportCostKm { get; set; }
	/// <summary>
	/// Nomenclature Transportation Comment
	/// </summary>
	public string TransportComment { get; set; }

	/// <summary>
	/// Nomenclature Base Price
	/// </summary>
	public decimal? BasePrice { get; set; }

	/// <summary>
	/// Nomenclature Depreciation/day/surface
	/// </summary>
	public decimal? DepreciationPerSurfacePerDay { get; set; }
	/// <summary>
	/// Nomenclature Maintenance/surface
	/// </summary>
	public decimal? MaintenanceCostPerSurface { get; set; }
	/// <summary>
	/// Nomenclature Surface
	/// </summary>
	public decimal? Surface { get; set; }

	/// <summary>
	/// Nomenclature Kit Total Quantity (Is no Kits than Null, if Kit defined in it than it has a number)
	/// </summary>
	public int? KitsTotalQuantity { get; set; }

	/// <summary>
	/// True only when both availability dates are set and both the kit total and the available
	/// quantity are above zero; any null, zero or negative value among these gives false.
	/// </summary>
	public bool KitHasAvailability => KitsAvailability_DateBegin.HasValue && KitsAvailability_DateEnd.HasValue && KitsTotalQuantity.HasValue && KitsTotalQuantity.Value > 0 && KitsAvailability_Quantity.HasValue && KitsAvailability_Quantity.Value > 0;

	/// <summary>
	/// Read together with the two dates below by KitHasAvailability; a quantity here alone does not
	/// make the kit available.
	/// </summary>
	public int? KitsAvailability_Quantity { get; set; }

	public DateTime? KitsAvailability_DateBegin { get; set; }

	public DateTime? KitsAvailability_DateEnd { get; set; }
	

	public string AccountingCode { get; set; }
}
