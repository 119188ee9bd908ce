using System.Windows;
using System.Windows.Media;

namespace Vellevex.ERP.UI.Desktop.Shared.Configuration;

/// <summary>
/// Accès aux ressources de l'application
/// </summary>
public static class ApplicationExtensions
{
    /// <summary>
    /// Géométrie (icône) déclarée sous la clé <paramref name="geometryName"/> dans les ressources de l'application, sinon une géométrie vide
    /// </summary>
    public static Geometry FindGeometry(string geometryName)
    {
        // A missing key, a resource of another type or no running Application all give
        // Geometry.Empty instead of null.
        return Application.Current?.TryFindResource(geometryName) as Geometry ?? Geometry.Empty;
    }
}
