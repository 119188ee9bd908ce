using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

/// <summary>
/// Sélection de l'élément d'une ligne de devis ou de facture : un article, un kit ou une nomenclature
/// </summary>
internal partial class DocumentLineItemSelectViewModel : ListSelectDialogViewModelBase<DocumentLineItemToList>
{
    /// <summary>
    /// These flags choose which item kinds are kept from the search results. If all are false, the
    /// list is always empty.
    /// </summary>
    private readonly bool WithArticle;
    private readonly bool WithPackaging;
    private readonly bool WithPart;

    [ObservableProperty]
    private DateTime? availability_DateBegin;

    [ObservableProperty]
    private DateTime? availability_DateEnd;

    public override string ViewTitle => "Articles, kits et nomenclatures";

    public override IReadOnlyList<SortMemberValue> SortMembers =>
    [
        new(nameof(DocumentLineItemToList.Name), "Nom"),
        new(nameof(DocumentLineItemToList.LineCode), "Code"),
    ];

    /// <param name="withArticle">Propose les articles</param>
    /// <param name="withPackaging">Propose les kits</param>
    /// <param name="withPart">Propose les nomenclatures</param>
    /// <param name="dateBegin">Début de la période de disponibilité</param>
    /// <param name="dateEnd">Fin de la période de disponibilité</param>
    public DocumentLineItemSelectViewModel(bool withArticle, bool withPackaging, bool withPart, DateTime? dateBegin = null, DateTime? dateEnd = null) : base(true, false)
    {
        WithArticle = withArticle;
        WithPackaging = withPackaging;
        WithPart = withPart;
        // Both dates are needed to enable the availability check.
        Availability_DateBegin = dateBegin;
        Availability_DateEnd = dateEnd;
    }

    protected override async Task<object?> RefreshCoreAsync()
    {
        return await Task.FromResult<object?>(null);
    }

    public override async Task<BaseSearchResponse<DocumentLineItemToList>?> SearchCoreAsync()
    {
        // Availability is checked only when both dates are set. With one date alone the check is
        // off, although both values are still passed.
        var availabilityCheck = Availability_DateBegin.HasValue && Availability_DateEnd.HasValue;
        var response = await _serviceManager.DocumentLineItemsSearchAsync(Filter, FilterIsActive, null, availabilityCheck, Availability_DateBegin, Availability_DateEnd);
        // If the response or its Items is null, the result is null rather than an empty list.
        if (response?.Items is null)
            return null;

        // Kinds are filtered after the service call. An item is kept if any enabled kind matches
        // it.
        var items = response.Items.Where(o => (WithArticle && o.IsArticle) || (WithPackaging && o.IsKit) || (WithPart && o.IsNomenclature));
        // The filtered items are wrapped in a new response built from this list alone.
        return new SearchResponse<DocumentLineItemToList>(items.ToList());
    }
}
