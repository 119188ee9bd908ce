using Microsoft.Win32;

namespace Vellevex.ERP.UI.Desktop.Shared.Extensions;

/// <summary>
/// Sélection de fichiers sur le poste
/// </summary>
public static class FileExtensions
{
    /// <summary>
    /// Demande à l'utilisateur de choisir un fichier
    /// </summary>
    /// <returns>Chemin du fichier choisi, ou null si annulé</returns>
    public static string? GetFileOnSystem()
    {
        var dialog = new OpenFileDialog
        {
            Title = "Sélectionner un fichier",
            Multiselect = false
        };

        // ShowDialog returns bool?; cancelling or closing gives false or null, and both map to
        // null.
        return dialog.ShowDialog() == true ? dialog.FileName : null;
    }
}
