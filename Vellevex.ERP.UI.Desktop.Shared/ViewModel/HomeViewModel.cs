/*
 * Home screen. Each refresh re-raises UserDisplay and ViewSubtitle, so the welcome line shows the
 * current user's display name.
 */
using System.Threading.Tasks;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

/// <summary>
/// Accueil : premier écran du menu après la connexion
/// </summary>
public class HomeViewModel : ViewModelBase
{
    public override string ViewTitle => "Accueil";

    public override string ViewSubtitle => $"Bienvenue {UserDisplay}";

    public HomeViewModel() : base(null)
    {
    }

    /// <summary>
    /// No data is loaded. The two notifications only refresh the bound greeting, and the result is
    /// null.
    /// </summary>
    protected override Task<object> RefreshCoreAsync()
    {
        OnPropertyChanged(nameof(UserDisplay));
        OnPropertyChanged(nameof(ViewSubtitle));

        return Task.FromResult<object>(null!);
    }
}
