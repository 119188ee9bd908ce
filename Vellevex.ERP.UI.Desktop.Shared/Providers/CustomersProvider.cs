/*
 * Supplies customer suggestions for autocompletion by searching through the ServiceManager with
 * the typed text and an empty pagination.
 */
using System.Collections;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Shared.Managers;

namespace Vellevex.ERP.UI.Desktop.Shared.Providers;

/// <summary>
/// Source de l'autocomplétion des clients actifs
/// </summary>
public class CustomersProvider : SuggestionsProviderBase
{
    public CustomersProvider(ServiceManager serviceManager) : base(serviceManager)
    {
    }

    protected override async Task<IEnumerable?> SearchAsync(string filter)
    {
        // A null response gives null, and GetSuggestions in the base class turns that into an
        // empty sequence.
        return (await _serviceManager.CustomerSearchAsync(filter, true, null, null, PaginationRequest.Empty))?.Items;
    }
}
