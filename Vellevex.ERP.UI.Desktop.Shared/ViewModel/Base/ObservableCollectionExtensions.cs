using System.Collections.ObjectModel;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

public static class ObservableCollectionExtensions
{
    /// <summary>
    /// Ajoute les éléments à la collection
    /// </summary>
    public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T>? items)
    {
        // Null items are a no-op, so ClearAddRange with null only empties the collection.
        if (items is null)
            return;

        foreach (var item in items)
        {
            // One Add per item, so each item raises its own CollectionChanged rather than one
            // batch event.
            collection.Add(item);
        }
    }

    /// <summary>
    /// Vide la collection puis y ajoute les éléments
    /// </summary>
    public static void ClearAddRange<T>(this ObservableCollection<T> collection, IEnumerable<T>? items)
    {
        // Clear first: the collection then holds exactly the given items, with no duplicates from
        // before.
        collection.Clear();
        collection.AddRange(items);
    }
}
