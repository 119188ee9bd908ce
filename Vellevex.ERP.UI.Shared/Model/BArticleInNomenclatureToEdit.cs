/*
 * Editable row linking an article to a nomenclature with a quantity and an order, built on
 * ObservableObject without HasChanges tracking.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model;
public class BArticleInNomenclatureToEdit : ObservableObject
{
	private int? _nomenclatureId;
	public int? NomenclatureId { get => _nomenclatureId; set => SetProperty(ref _nomenclatureId, value); }

	/// <summary>
	/// Initialised with null! to keep the non-nullable type, so Article must be assigned before it
	/// is read.
	/// </summary>
	private ArticleInNomenclatureToList _article = null!;
	public ArticleInNomenclatureToList Article { get => _article; set => SetProperty(ref _article, value); }

	private decimal? _quantity;
	public decimal? Quantity { get => _quantity; set => SetProperty(ref _quantity, value); }

	private int? _articleOrder;
	public int? ArticleOrder { get => _articleOrder; set => SetProperty(ref _articleOrder, value); }

}
