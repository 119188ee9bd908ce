using System.Collections;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Shared.Managers;

namespace Vellevex.ERP.UI.Desktop.Shared.Providers;

/// <summary>
/// Source de l'autocomplétion des kits actifs, limités à ceux de la nomenclature si elle est donnée
/// </summary>
public class KitsProvider : SuggestionsProviderBase
{
    /// <summary>
    /// Fixed at construction. Create a new provider to search another nomenclature.
    /// </summary>
    private readonly int? _nomenclatureId;

    public KitsProvider(ServiceManager serviceManager, int? nomenclatureId) : base(serviceManager)
    {
        _nomenclatureId = nomenclatureId;
    }

    protected override async Task<IEnumerable?> SearchAsync(string filter)
    {
        // Passes null, not an empty array, when there is no nomenclature.
        var nomenclatureIds = _nomenclatureId.HasValue ? new[] { _nomenclatureId.Value } : null;
        return (await _serviceManager.KitSearchAsync(filter, true, null, nomenclatureIds, pagination: PaginationRequest.Empty))?.Items;
    }
}
