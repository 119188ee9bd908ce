using System.Collections;
using Vellevex.ERP.UI.Shared.Managers;

namespace Vellevex.ERP.UI.Desktop.Shared.Providers;

/// <summary>
/// Source d'autocomplétion : éléments trouvés par le ServiceManager pour le texte saisi
/// </summary>
public abstract class SuggestionsProviderBase
{
    protected readonly ServiceManager _serviceManager;

    protected SuggestionsProviderBase(ServiceManager serviceManager)
    {
        _serviceManager = serviceManager;
    }

    /// <summary>
    /// Recherche des éléments correspondant au texte saisi
    /// </summary>
    protected abstract Task<IEnumerable?> SearchAsync(string filter);

    /// <summary>
    /// Suggestions pour le texte saisi (appelée hors du thread de l'interface par le contrôle d'autocomplétion)
    /// </summary>
    public IEnumerable GetSuggestions(string filter)
    {
        // Task.Run starts the search on the thread pool, so its awaits do not need the caller's
        // context while GetResult blocks that thread. A null result becomes an empty sequence.
        return Task.Run(() => SearchAsync(filter)).GetAwaiter().GetResult() ?? Enumerable.Empty<object>();
    }
}
