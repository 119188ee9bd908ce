using Microsoft.Win32;

namespace Vellevex.ERP.UI.Desktop.Shared.Extensions;

/// <summary>
/// Sélection de dossiers sur le poste
/// </summary>
public static class WindowsExplorerExtensions
{
    /// <summary>
    /// Demande à l'utilisateur de choisir un dossier
    /// </summary>
    /// <param name="initialPath">Dossier proposé à l'ouverture</param>
    /// <returns>Chemin du dossier choisi, ou null si annulé</returns>
    public static string? SelectFolderPath(string? initialPath = null)
    {
        // A null initialPath becomes an empty InitialDirectory, which leaves the starting folder
        // to the dialog.
        var dialog = new OpenFolderDialog
        {
            Title = "Sélectionner un dossier",
            InitialDirectory = initialPath ?? string.Empty
        };

        return dialog.ShowDialog() == true ? dialog.FolderName : null;
    }
}
