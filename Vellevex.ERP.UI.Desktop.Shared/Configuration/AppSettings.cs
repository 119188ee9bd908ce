using System.IO;
using HandyControl.Themes;

namespace Vellevex.ERP.UI.Desktop.Shared.Configuration;

/// <summary>
/// Paramètres de l'application, renseignés au démarrage depuis le fichier de paramètres du programme
/// </summary>
public static class AppSettings
{
    /// <summary>
    /// Adresse de base de l'API web (ex. http://serveur:port/webapi/)
    /// </summary>
    public static string WebApiBaseUri { get; set; } = string.Empty;

    /// <summary>
    /// Dossier des fichiers temporaires (fichiers ouverts, compressés avant envoi...)
    /// </summary>
    public static string TempDirectory { get; set; } = Path.GetTempPath();

    /// <summary>
    /// Thème de l'application (clair / sombre)
    /// </summary>
    public static ApplicationTheme AppTheme { get; set; } = ApplicationTheme.Light;
}
