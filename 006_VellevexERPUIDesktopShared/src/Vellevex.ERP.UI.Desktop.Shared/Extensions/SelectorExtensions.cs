using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Vellevex.ERP.UI.Desktop.Shared.Extensions;

public static class SelectorExtensions
{
    /// <summary>
    /// Liste (SelectedItems du ViewModel de liste) tenue à jour avec la sélection de la grille
    /// </summary>
    public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.RegisterAttached(
        "SelectedItems", typeof(IList), typeof(SelectorExtensions), new PropertyMetadata(null, OnSelectedItemsChanged));

    public static IList? GetSelectedItems(DependencyObject element) => (IList?)element.GetValue(SelectedItemsProperty);

    public static void SetSelectedItems(DependencyObject element, IList? value) => element.SetValue(SelectedItemsProperty, value);

    private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is Selector selector && e.OldValue is null)
        {
            selector.SelectionChanged += Selector_SelectionChanged;
        }
    }

    private static void Selector_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.OriginalSource == sender && GetSelectedItems((Selector)sender) is IList selectedItems)
        {
            foreach (var item in e.RemovedItems)
                selectedItems.Remove(item);
            foreach (var item in e.AddedItems)
                if (!selectedItems.Contains(item))
                    selectedItems.Add(item);
        }
    }
}
