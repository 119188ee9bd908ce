namespace Vellevex.ERP.UI.Desktop.Shared.Helper;

/// <summary>
/// Marque un ViewModel des paramètres système de l'application
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SystemViewModelAttribute : Attribute
{
}
