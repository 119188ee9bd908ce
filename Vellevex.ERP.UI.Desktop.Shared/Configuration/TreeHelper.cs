using System.Windows;
using System.Windows.Media;

namespace Vellevex.ERP.UI.Desktop.Shared.Configuration;

/// <summary>
/// Parcours de l'arbre visuel
/// </summary>
public static class TreeHelper
{
    /// <summary>
    /// Premier parent de type <typeparamref name="T"/> dans l'arbre visuel, ou null
    /// </summary>
    public static T? FindParent<T>(DependencyObject child) where T : DependencyObject
    {
        // The search starts at the parent, so child itself is never returned even when it is a T.
        var parent = VisualTreeHelper.GetParent(child);
        while (parent is not null && parent is not T)
        {
            parent = VisualTreeHelper.GetParent(parent);
        }
        return parent as T;
    }
}
