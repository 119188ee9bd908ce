/*
 * Editable row for an article inside a kit; it derives from ObservableObject directly, so it has
 * no Id and no HasChanges tracking.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BArticleInKitToEdit : ObservableObject
{
    /// <summary>
    /// True only while QuantityInNomenclature is null.
    /// </summary>
    public bool CanRemoveArticle => !QuantityInNomenclature.HasValue;

    [ObservableProperty]
    private int? kitId;
    [ObservableProperty]
    private ArticleInKitToList article = null!;
    [ObservableProperty]
    private decimal? currentQuantityInKit;
    [ObservableProperty]
    private int? articleOrder;

    [ObservableProperty]
    private decimal? quantityInNomenclature;
}
