/*
 * One conflict found on a quotation line, naming the nomenclature, its alternate or the kit
 * involved, and the conflict type.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

public class QuotationLineConflictToList {
	/// <summary>
	/// Ligne concernée
	/// </summary>
	public int? QuotationLineId { get; set; }

	public int? NomenclatureId { get; set; }
	public int? AlternateNomenclatureId { get; set; }
	public int? KitId { get; set; }

	public NomenclatureOrKitConflictType ConflictType { get; set; }
}
