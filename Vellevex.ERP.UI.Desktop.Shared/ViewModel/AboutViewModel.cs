using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.UI.Shared.Extensions;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

/// <summary>
/// A propos : nom et version du programme, recherche et installation d'une mise à jour (voir <see cref="AppUpdateViewModel"/>)
/// </summary>
public partial class AboutViewModel : AppUpdateViewModel
{
    public override string ViewTitle => "A propos";

    public override string ViewSubtitle => AppName;

    /// <summary>
    /// Falls back to an empty string so the subtitle binding never receives null.
    /// </summary>
    public string AppName => AssemblyHelper.AppName ?? string.Empty;

    public string CurrentVersion => AssemblyHelper.CurrentVersion ?? string.Empty;

    public AboutViewModel()
    {
    }

    [RelayCommand]
    private void Close()
    {
        // Does nothing when no close action has been assigned.
        CloseAction?.Invoke();
    }
}
