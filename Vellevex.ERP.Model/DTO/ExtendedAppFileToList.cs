/*
 * List rows for files attached to a quotation, plus one row that checks a nomenclature simulation
 * margin. The shared base ties two flags together. Clearing selection also clears merge, and
 * turning merge on also selects the row. Every assignment raises a property-changed notification
 * through FirePropertyChanged. Merge is offered only for files with a ".pdf" extension, in any
 * letter case. Each subclass adds ordering and owner data and its own selection rules, and the
 * element row turns an article row or a nomenclature row into one shape by copying it.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

public abstract class QuotationAppFileToList : AppFileToList {
	private bool isSelected;
	private bool isMerged;

	public int? QuotationId { get; set; }

	public int? AppFileId => Id;

	/// <summary>
	/// Setting false while merged also clears IsMerged. That change stops there, because the
	/// IsMerged setter only touches IsSelected when merging is turned on.
	/// </summary>
	public bool IsSelected {
		get => isSelected;
		set {
			isSelected = value;
			FirePropertyChanged(nameof(IsSelected));
			//Manage automatic
			if (isSelected == false && IsMerged == true) IsMerged = false;
		}
	}

	/// <summary>
	/// Setting true on an unselected row also sets IsSelected, so the IsMerged notification is
	/// raised before the IsSelected one.
	/// </summary>
	public bool IsMerged {
		get => isMerged;
		set {
			isMerged = value;
			FirePropertyChanged(nameof(IsMerged));
			//Manage automatic
			if (isMerged == true && IsSelected == false) IsSelected = true;
		}
	}

	/// <summary>
	/// A null Extension gives false. The extension is lowercased before the comparison, so ".PDF"
	/// also qualifies.
	/// </summary>
	public bool IsMergedPossible {
		get {
			if (Extension is not null && Extension.ToLower() == ".pdf") return true;
			return false;
		}
	}
}

public class QuotationGeneralAppFileToList : QuotationAppFileToList {	
	/// <summary>
	/// This hides the base property, so the default-merge step runs only when the value is assigned
	/// through this type. Assigning the current value does nothing and raises no notification.
	/// Setting false goes to the base setter, which also clears IsMerged.
	/// </summary>
	public new bool IsSelected {
		get => base.IsSelected;
		set {
			if (value != base.IsSelected) {
				base.IsSelected = value;

				//If is Selected, Turn on default Merged
				if (value == true && IsMergedDefault == true) {
					IsMerged = true;
				}
			}
		}
	}
	public bool IsQuotationDefault { get; set; }
	public bool IsInvoiceDefault { get; set; }
	public bool IsMergedDefault { get; set; }
	public int? Order { get; set; }
}

/// <summary>
/// Selection can be edited only while the quotation is Draft. The checkbox shows in Draft, or in
/// any state when the file is included in the composition. Merge requires both inclusion and a PDF
/// extension, and it can be changed only in Draft.
/// </summary>
public class QuotationSpecificAppFileToList : QuotationAppFileToList {
	/// <summary>
	/// Can Selection be changed by User
	/// </summary>
	public bool IsSelectPossible { get => QuotationState != QuotationState.Draft ? false : true; }
	/// <summary>
	/// Checkbox should be visible
	/// </summary>
	public bool IsSelectVisible { get => QuotationState != QuotationState.Draft && IsIncludedInComposition == false ? false : true; }

	/// <summary>
	/// Can File be merged
	/// </summary>
	public new bool IsMergedPossible => IsIncludedInComposition == false ? false : base.IsMergedPossible;
	/// <summary>
	/// Merge can only be changed while the quotation is a draft
	/// </summary>
	public bool IsMergeEnabled => QuotationState != QuotationState.Draft ? false : true;

	/// <summary>
	/// Quotation State
	/// </summary>
	public QuotationState QuotationState { get; set; }

	public int? Order { get; set; }

	/// <summary>
	/// If File is choosen in Composition
	/// </summary>
	public bool IsIncludedInComposition { get; set; }
	
	/// <summary>
	/// Can File be inclused in Extranet
	/// </summary>
	public bool IsAllowedInExtranet { get; set; }
}

public class QuotationArticleAppFileToList : QuotationAppFileToList, IArticleAppFileToList {
	/// <inheritdoc/>
	public int? ArticleId { get; set; }

	/// <inheritdoc/>
	public string ArticleCode { get; set; }

	/// <inheritdoc/>
	public string ArticleName { get; set; }

	public int? Order { get; set; }
}

public class QuotationNomenclatureAppFileToList : QuotationAppFileToList, INomenclatureAppFileToList {
	/// <inheritdoc/>
	public int? NomenclatureId { get; set; }

	/// <inheritdoc/>
	public string NomenclatureName { get; set; }

	public int? Order { get; set; }
}

/// <summary>
/// The element row carries both article and nomenclature fields, and the constructors fill only one
/// side. The other side stays null, so IsArticle and IsNomenclature tell the source apart.
/// </summary>
public class QuotationElementAppFileToList : QuotationAppFileToList, IArticleAppFileToList, INomenclatureAppFileToList {
	/// <summary>
	/// Ordre Arborescence
	/// </summary>
	public int? Order { get; set; }

	/// <inheritdoc/>
	public int? ArticleId { get; set; }

	/// <inheritdoc/>
	public string ArticleCode { get; set; }

	/// <inheritdoc/>
	public string ArticleName { get; set; }

	/// <inheritdoc/>
	public int? NomenclatureId { get; set; }

	/// <inheritdoc/>
	public string NomenclatureName { get; set; }

	public bool IsArticle => ArticleId != null;
	public bool IsNomenclature => NomenclatureId != null;

	/// <summary>
	/// The article name comes first, so a row with both ids set shows the article. A row with
	/// neither id set gives an empty string.
	/// </summary>
	public string ElementName {
		get {
			if (IsArticle) return ArticleName;
			if (IsNomenclature) return NomenclatureName;
			return string.Empty;
		}
	}

	/// <summary>
	/// This copies the file metadata, the article fields and Order, and it clears the nomenclature
	/// side. QuotationId, IsSelected and IsMerged are not copied, so the new row starts unselected
	/// and unmerged.
	/// </summary>
	public QuotationElementAppFileToList(QuotationArticleAppFileToList articleAppFileToList) {
		this.StorageDirectoryId = articleAppFileToList.StorageDirectoryId;
		this.Size = articleAppFileToList.Size;
		this.Checksum = articleAppFileToList.Checksum;
		this.CreatedDate = articleAppFileToList.CreatedDate;
		this.Extension = articleAppFileToList.Extension;
		this.Name = articleAppFileToList.Name;
		this.StorageName = articleAppFileToList.StorageName;
		this.Comment = articleAppFileToList.Comment;
		this.Id = articleAppFileToList.Id;
		this.ArticleId = articleAppFileToList.ArticleId;
		this.ArticleCode = articleAppFileToList.ArticleCode;
		this.ArticleName = articleAppFileToList.ArticleName;
		this.Order = articleAppFileToList.Order;
		this.NomenclatureId = null;
		this.NomenclatureName = null;
	}
	/// <summary>
	/// This mirrors the article constructor with the sides swapped, so IsArticle is false and
	/// IsNomenclature depends on the source NomenclatureId.
	/// </summary>
	public QuotationElementAppFileToList(QuotationNomenclatureAppFileToList nomenclatureAppFileToList) {
		this.Id = nomenclatureAppFileToList.Id;
		this.StorageDirectoryId = nomenclatureAppFileToList.StorageDirectoryId;
		this.Size = nomenclatureAppFileToList.Size;
		this.Checksum = nomenclatureAppFileToList.Checksum;
		this.CreatedDate = nomenclatureAppFileToList.CreatedDate;
		this.Extension = nomenclatureAppFileToList.Extension;
		this.Name = nomenclatureAppFileToList.Name;
		this.StorageName = nomenclatureAppFileToList.StorageName;
		this.Comment = nomenclatureAppFileToList.Comment;
		this.ArticleId = null;
		this.ArticleCode = null;
		this.ArticleName = null;
		this.Order = nomenclatureAppFileToList.Order;
		this.NomenclatureId = nomenclatureAppFileToList.NomenclatureId;
		this.NomenclatureName = nomenclatureAppFileToList.NomenclatureName;
	}
}

public class NomenclatureSimulationMarginToList {
	public int? NomenclatureSimulationId { get; set; }

	public int? NomenclatureId { get; set; }
	public string NomenclatureName { get; set; }
	public string NomenclatureDesignation { get; set; }
	public decimal? GlobalVellevexCost { get; set; }
	public decimal? GlobalQuotationCost { get; set; }
	public decimal? GlobalCost { get; set; }
	public decimal? ManualMarginRate { get; set; }
	public decimal? MarginRate { get; set; }
	/// <summary>
	/// A manual rate overrides the stored rate, and the quotation cost overrides the Vellevex cost.
	/// For example, with Vellevex cost 200, total cost 150 and rate 0.20, MarginCalc is 50 and
	/// MarginCalcRate is 0.25.
	/// </summary>
	public decimal? MarginRateForSimulation => ManualMarginRate ?? MarginRate;
	public decimal? GlobalSellCost => GlobalQuotationCost ?? GlobalVellevexCost;
	public decimal? MarginCalc => GlobalSellCost - GlobalCost;
	/// <summary>
	/// A null, zero or negative sell cost gives null instead of a division. That null carries
	/// through MarginDifference, so IsMarginCalcOkay becomes false.
	/// </summary>
	public decimal? MarginCalcRate => GlobalSellCost is null || GlobalSellCost <= 0 ? null : MarginCalc / GlobalSellCost;

	public decimal? MarginDifference {
		get {
			// The result is in percentage points: (0.25 − 0.20) × 100 = 5. A null operand on
			// either side gives null.
			return (MarginCalcRate - MarginRateForSimulation) * 100;
		}
	}

	public bool IsMarginCalcOkay => MarginDifference is not null && MarginDifference >= 0;
}
