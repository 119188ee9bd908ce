using System.Reflection;

namespace Vellevex.ERP.UI.Shared.Extensions;
/// <summary>
/// Both values are null when there is no entry assembly, for instance when called from unmanaged
/// code.
/// </summary>
public static class AssemblyHelper
{
	/// <summary>
	/// Nom du programme lancé
	/// </summary>
	public static string AppName => Assembly.GetEntryAssembly()?.GetName().Name;

	/// <summary>
	/// Version du programme lancé
	/// </summary>
	public static string CurrentVersion => Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
}
