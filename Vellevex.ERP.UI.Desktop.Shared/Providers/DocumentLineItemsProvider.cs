using System.Collections;
using Vellevex.ERP.UI.Shared.Managers;

namespace Vellevex.ERP.UI.Desktop.Shared.Providers;

/// <summary>
/// Source de l'autocomplétion des éléments d'une ligne de devis ou de facture (articles, kits, nomenclatures actifs)
/// </summary>
public class DocumentLineItemsProvider : SuggestionsProviderBase
{
    public DocumentLineItemsProvider(ServiceManager serviceManager) : base(serviceManager)
    {
    }

    protected override async Task<IEnumerable?> SearchAsync(string filter)
    {
        // Only the Items of the response are used. A null response becomes an empty list in
        // GetSuggestions.
        return (await _serviceManager.DocumentLineItemsSearchAsync(filter, true, null, false, null, null))?.Items;
    }
}
