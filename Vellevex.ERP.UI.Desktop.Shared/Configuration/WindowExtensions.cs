using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.Configuration;

/// <summary>
/// Recherche et activation des fenêtres des ViewModels
/// </summary>
public static class WindowExtensions
{
    /// <summary>
    /// Fenêtre ouverte dont le ViewModel a la même clé (<see cref="ViewModelBase.ViewModelKey"/>), ou null
    /// </summary>
    public static HandyControl.Controls.Window? GetWindow(this ViewModelBase viewModel)
    {
        // Matched by ViewModelKey, not by instance, and only among HandyControl windows.
        return Application.Current?.Windows.OfType<HandyControl.Controls.Window>()
            .FirstOrDefault(w => w.DataContext is ViewModelBase windowViewModel && windowViewModel.ViewModelKey == viewModel.ViewModelKey);
    }

    /// <summary>
    /// Fenêtre parente pour les fenêtres ouvertes depuis ce ViewModel : sa propre fenêtre, sinon la fenêtre active, sinon la fenêtre principale
    /// </summary>
    public static Window? GetParentWindow(this ViewModelBase viewModel)
    {
        // Null only when there is no Application, or when no window matches and there is no main
        // window.
        return viewModel.GetWindow()
            ?? Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)
            ?? Application.Current?.MainWindow;
    }

    /// <summary>
    /// Remet la fenêtre au premier plan
    /// </summary>
    public static void ActivateWindow(this Window window)
    {
        // Activate alone does not restore a minimized window, so the state is changed first.
        if (window.WindowState == WindowState.Minimized)
        {
            window.WindowState = WindowState.Normal;
        }
        window.Activate();
    }

    /// <summary>
    /// Ajoute l'élément à la collection depuis le thread de l'interface
    /// </summary>
    public static void AddOnUI<T>(this ICollection<T> collection, T item)
    {
        // Without an Application, for example in tests, the item is added on the calling thread.
        Dispatcher? dispatcher = Application.Current?.Dispatcher;
        if (dispatcher is null || dispatcher.CheckAccess())
        {
            collection.Add(item);
        }
        else
        {
            // Invoke is synchronous, so the item is in the collection when the method returns.
            dispatcher.Invoke(() => collection.Add(item));
        }
    }

    /// <summary>
    /// Premier enfant de type <typeparamref name="T"/> (et de nom <paramref name="name"/> s'il est donné) dans l'arbre visuel
    /// </summary>
    public static T? FindChild<T>(this DependencyObject parent, string? name = null) where T : DependencyObject
    {
        // Depth-first: a child is tested before its descendants, and earlier siblings' subtrees
        // before later siblings.
        for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);

            // A name only matches a FrameworkElement, and an empty or null name accepts any T.
            if (child is T found && (string.IsNullOrEmpty(name) || (child is FrameworkElement element && element.Name == name)))
            {
                return found;
            }

            var foundInChild = child.FindChild<T>(name);
            if (foundInChild is not null)
            {
                return foundInChild;
            }
        }
        return null;
    }
}
