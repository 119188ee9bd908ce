using System.Diagnostics;
using System.IO;
using Fenvanex.Framework.Net.Tools;

// Namespace as its callers import it (quotation, invoice, dunning, article, kit and print-setting view models of Vellevex.ERP.UI.Desktop.Shared).
namespace Vellevex.ERP.Model.Tools;

/// <summary>
/// Fichiers PDF des documents générés et déplacement de fichiers
/// </summary>
public static class CommonFileTools
{
    /// <summary>
    /// Enregistre le PDF puis l'ouvre avec le programme associé
    /// </summary>
    /// <param name="fileName">Nom du fichier, sans extension</param>
    /// <param name="data">Contenu du PDF</param>
    /// <param name="readOnly">Fichier en lecture seule (aperçu)</param>
    /// <param name="inNewDirectory">Dans un nouveau dossier, propre à ce fichier</param>
    /// <param name="saveToFolderPath">Dossier de destination (par défaut, le dossier temporaire)</param>
    public static void OpenByteArrayAsPdfFile(string fileName, byte[] data, bool readOnly = true, bool inNewDirectory = true, string? saveToFolderPath = null)
    {
        // open is always true here; use CreateByteArrayAsPdfFile to save without opening.
        CreatePdfFile(fileName, data, readOnly, true, inNewDirectory, saveToFolderPath);
    }

    /// <summary>
    /// Enregistre le PDF dans le dossier temporaire
    /// </summary>
    /// <param name="fileName">Nom du fichier, sans extension</param>
    /// <param name="data">Contenu du PDF</param>
    /// <param name="readOnly">Fichier en lecture seule</param>
    /// <param name="open">Ouvre le fichier avec le programme associé</param>
    /// <param name="inNewDirectory">Dans un nouveau dossier, propre à ce fichier (pour y joindre d'autres fichiers)</param>
    /// <returns>Chemin du fichier créé</returns>
    public static string CreateByteArrayAsPdfFile(string fileName, byte[] data, bool readOnly, bool open = false, bool inNewDirectory = true)
    {
        // Always uses the temporary folder, because no destination folder can be passed.
        return CreatePdfFile(fileName, data, readOnly, open, inNewDirectory, null);
    }

    /// <summary>
    /// Déplace le fichier ou le dossier dans le dossier de destination
    /// </summary>
    public static void MoveFileOrDirectory(string source, string destinationDirectory)
    {
        if (Directory.Exists(source))
        {
            // A directory keeps its own name under the destination. For example, C:\a\b moved to
            // C:\dest gives C:\dest\b.
            FileTools.MoveDirectoryTo(source, Path.Combine(destinationDirectory, Path.GetFileName(source)));
        }
        else
        {
            // Anything that is not an existing directory is handled as a file.
            FileTools.MoveFileTo(source, destinationDirectory);
        }
    }

    /// <summary>
    /// Déplace le contenu du dossier source dans le dossier de destination
    /// </summary>
    public static void MoveDirectoryContent(string sourceDirectory, string destinationDirectory)
    {
        // GetFileSystemEntries returns an array built before any move, so moving entries inside
        // the loop does not disturb it. The source folder itself stays in place.
        foreach (var entry in Directory.GetFileSystemEntries(sourceDirectory))
        {
            MoveFileOrDirectory(entry, destinationDirectory);
        }
    }

    private static string CreatePdfFile(string fileName, byte[] data, bool readOnly, bool open, bool inNewDirectory, string? folderPath)
    {
        var directory = folderPath ?? Path.GetTempPath();
        if (inNewDirectory)
        {
            // A GUID in "N" format (32 hex digits, no hyphens) gives each call its own folder, so
            // two PDFs with the same fileName never overwrite each other.
            directory = FileTools.CreateDirectory(Path.Combine(directory, Guid.NewGuid().ToString("N")));
        }

        var filePath = FileTools.ByteArrayToFile(data, fileName, directory);

        if (readOnly)
        {
            // Set before opening, so the program receives a file carrying the read-only attribute.
            FileTools.SetReadOnly(filePath);
        }
        if (open)
        {
            // UseShellExecute opens the file with its associated program; without it the PDF path
            // would be started as an executable.
            Process.Start(new ProcessStartInfo(filePath) { UseShellExecute = true });
        }
        return filePath;
    }
}
