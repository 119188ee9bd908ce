namespace Vellevex.ERP.UI.Desktop.Shared.Configuration;

/// <summary>
/// Paramètres d'affichage d'un ViewModel, enregistrés par utilisateur (voir <see cref="ViewModel.Base.Serializer"/>)
/// </summary>
public class UserInterfaceSettings
{
    /// <summary>
    /// Defaults to 0, the first menu entry, until a value is set.
    /// </summary>
    public int SelectedMenuIndex { get; set; }
}
