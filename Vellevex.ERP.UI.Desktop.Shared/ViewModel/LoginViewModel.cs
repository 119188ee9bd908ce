/*
 * Runs a login screen that authenticates through the service manager, either with login and
 * password both left null (the withSid path) or with the typed login and password, and starts the
 * automatic update when refreshed. Changes to the login, password or authenticating flag make the
 * command re-evaluate whether it can run. Errors appear in a warning popup, but only for attempts
 * that had credentials.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using HandyControl.Controls;
using HandyControl.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class LoginViewModel : AppUpdateViewModel
{
    public override string ViewTitle => "Authentification";

    public override System.Windows.Media.Geometry ViewGeometry => FindGeometry("LoginVariant");

    public LoginViewModel()
    {
    }

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AuthLoginCommand))]
    private string authLogin;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AuthLoginCommand))]
    private string authPassword;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AuthLoginCommand))]
    [NotifyPropertyChangedFor(nameof(IsEnabled))]
    private bool isAuthenticating;

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, IsSomethingWrong being true enables the view even
    /// while authentication or update work is busy.
    /// </summary>
    public override bool IsEnabled => base.IsEnabled && !IsAuthenticating && !IsBusyCheckingForUpdates && !IsBusyDownloadingNewApp && !IsLaunchingUpdateFile || IsSomethingWrong;

    [RelayCommand(CanExecute = nameof(CanAuthLogin))]
    private async Task AuthLoginAsync(bool withSid)
    {
        // Set before the await so CanAuthLogin and IsEnabled are re-evaluated while the call is
        // pending.
        IsAuthenticating = true;

        string sid = null;
        string login = null;
        string password = null;

        // When withSid is true, login and password stay null, so all three arguments passed below
        // are null.
        if (!withSid)
        {
            login = AuthLogin;
            password = AuthPassword;
        }

        try
        {
            await _serviceManager.AuthenticateAsync(sid, login, password);

            IsAuthenticating = false;
        }
        // si une erreur survient avec le SID -> on ignore & on donne les identifiants = étape suivante du mode authentification
        catch (Exception ex)
        {
            IsAuthenticating = false;

            // A failed withSid attempt leaves both values null and is ignored silently, so the
            // user can type credentials next.
            if (!(string.IsNullOrWhiteSpace(login) || string.IsNullOrWhiteSpace(password)))
            {
                AddError(new ServiceError(ErrorCode.GeneralError, ex?.InnerException?.Message ?? ex?.Message ?? "Erreur sans message lors de l'authentication"));

                await ShowErrorsAsync("L'authentification a échoué !");
            }
        }

        // Clears the typed credentials after a successful login.
        if (IsAuthenticated)
        {
            AuthLogin = string.Empty;
            AuthPassword = string.Empty;
        }

        OnPropertyChanged(nameof(IsAuthenticated));

        AuthLoginCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// This reads as (not authenticated, not authenticating, update command not running, and
    /// withSid) or (both fields non-blank). For example, login "a" and password "b" enable the
    /// command even while IsAuthenticating is true.
    /// </summary>
    private bool CanAuthLogin(bool withSid) => !IsAuthenticated && !IsAuthenticating && !LaunchAutomaticUpdateCommand.IsRunning && withSid || !string.IsNullOrWhiteSpace(AuthLogin) && !string.IsNullOrWhiteSpace(AuthPassword);

    protected override Task<object> RefreshCoreAsync()
    {
        // The update command runs only when its CanExecute allows it. The returned result is
        // always null.
        if (LaunchAutomaticUpdateCommand.CanExecute(null))
        {
            LaunchAutomaticUpdateCommand.Execute(null);
        }

        return Task.FromResult<object>(default);
    }

    /// <summary>
    /// Montre les erreurs dans une popup & renvoi une valeur indiquant si elle a été montrée ou pas.
    /// </summary>
    public override Task<object> ShowErrorsAsync(string title, string panelToken = null)
    {
        // Joins each error message with newlines. The message is empty when there are no errors,
        // yet the popup still shows.
        string message = HasErrors ? string.Join(Environment.NewLine, ErrorMessages?.Select(s => s.Message) ?? new List<string>() { string.Empty }) : string.Empty;

        Growl.Warning(new GrowlInfo()
        {
            Message = message,
            Token = panelToken,
            StaysOpen = false
        });

        return Task.FromResult(HasErrors as object);
    }
}
