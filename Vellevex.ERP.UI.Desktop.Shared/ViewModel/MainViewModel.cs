/*
 * Main-window view model that switches the desktop client between a signed-out and a signed-in
 * state, driven by AccountStore's OnAccountChanged event, which is subscribed in the constructor
 * and removed in DisposeManaged. On sign-in it builds one child view model per section, opens the
 * drawer and selects the first side-menu entry. SelectMenuItem then shows whatever view model sits
 * in the chosen SideMenuItem's Tag through CurrentViewModel. Logout clears most of those child
 * view models and closes the drawer. It also runs the About dialog, the light/dark theme toggle,
 * the guard on closing the main window and opening the web application in a browser.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using HandyControl.Controls;
using HandyControl.Data;
using HandyControl.Tools.Extension;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Vellevex.ERP.Model;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.UI.Desktop.Shared.Configuration;
using Vellevex.ERP.UI.Desktop.Shared.Messages;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Extensions;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class MainViewModel : ViewModelBase
{
    /// <summary>
    /// A fresh GUID string created once in the constructor, so each MainViewModel instance has its
    /// own value that never changes afterwards.
    /// </summary>
    public readonly string FormDialogIdentifier;

    /// <summary>
    /// Backing fields for the section view models; AccountStore_OnAccountChanged replaces all of
    /// them on sign-in, while AuthLogoutAsync resets only the ones it lists, so the rest keep their
    /// instance until the next sign-in.
    /// </summary>
    private bool isDrawerOpen;
    private HomeViewModel homeVM;
    private ArticlesViewModel articlesVM;
    private MovementsViewModel movementsVM;
    private NomenclaturesViewModel nomenclaturesVM;
    private KitsViewModel kitsVM;
    private FullVehicleSettingsViewModel vehiclesVM;
    private FullStaffSettingsViewModel staffsVM;
    private GeneralSettingsViewModel generalSettingsVM;
    private UsersViewModel usersVM;
    private UserGroupsViewModel userGroupsVM;
    private PrintSettingsViewModel printSettingsVM;

    /// <summary>
    /// The toolkit's source generator turns each [ObservableProperty] field below into a public
    /// property (CustomersVM and so on) that raises PropertyChanged when assigned.
    /// </summary>
    [ObservableProperty]
    private CustomersViewModel customersVM;

    [ObservableProperty]
    private QuotationsViewModel quotationsVM;

    [ObservableProperty]
    private InvoicesViewModel invoicesVM;

    [ObservableProperty]
    private RegulationsViewModel regulationsVM;

    [ObservableProperty]
    private ExportsViewModel exportsVM;

    [ObservableProperty]
    private PlanViewModel planVM;

    [ObservableProperty]
    private PlanArticleViewModel planArticleVM;

    [ObservableProperty]
    private PlanStaffViewModel planStaffVM;

    [ObservableProperty]
    private QuotationReportsViewModel quotationReportsVM;

    /// <summary>
    /// Set to true on sign-in and to false at the end of AuthLogoutAsync.
    /// </summary>
    public bool IsDrawerOpen
    {
        get => isDrawerOpen;
        set => SetProperty(ref isDrawerOpen, value);
    }

    /// <summary>
    /// Returns the application name read once in the constructor, or an empty string when none is
    /// available.
    /// </summary>
    public override string ViewTitle => viewTitle;

    public override string ViewSubtitle => viewSubTitle;

    #region Home

    public HomeViewModel HomeVM
    {
        get => homeVM;
        private set => SetProperty(ref homeVM, value);
    }

    /// <summary>
    /// Depends only on whether AccountStore exists, not on whether a user is signed in.
    /// </summary>
    public bool IsHomeAvailable => AccountStore is not null;

    #endregion

    #region Articles

    public bool IsArticlesAvailable
    {
        // A group flag is true when any of its section flags is; since each of those returns
        // IsAuthenticated, the group currently equals IsAuthenticated.
        get => IsArticlesVMAvailable || IsNomenclaturesVMAvailable || IsKitsVMAvailable;
    }

    public bool IsArticlesVMAvailable
    {
        get => IsAuthenticated;
    }

    public ArticlesViewModel ArticlesVM
    {
        get => articlesVM;
        private set => SetProperty(ref articlesVM, value);
    }

    #endregion

    #region Movements

    public bool IsMovementsVMAvailable
    {
        get => IsAuthenticated;
    }

    public MovementsViewModel MovementsVM
    {
        get => movementsVM;
        private set => SetProperty(ref movementsVM, value);
    }

    #endregion

    #region Nomenclatures

    public bool IsNomenclaturesVMAvailable
    {
        get => IsAuthenticated;
    }

    public NomenclaturesViewModel NomenclaturesVM
    {
        // Created lazily when the field is null, so reading this after logout has set it to null
        // yields a new instance without a change notification.
        get => nomenclaturesVM ??= new NomenclaturesViewModel();
        private set => SetProperty(ref nomenclaturesVM, value);
    }

    #endregion

    #region Kits

    public bool IsKitsVMAvailable
    {
        get => IsAuthenticated;
    }

    public KitsViewModel KitsVM
    {
        // Same lazy creation as NomenclaturesVM: reading after logout silently creates a new
        // instance.
        get => kitsVM ??= new KitsViewModel();
        private set => SetProperty(ref kitsVM, value);
    }

    #endregion

    #region Vehicles

    public bool IsVehiclesVMAvailable
    {
        get => IsAuthenticated;
    }

    public FullVehicleSettingsViewModel VehiclesVM
    {
        get => vehiclesVM;
        private set => SetProperty(ref vehiclesVM, value);
    }

    #endregion

    #region Staffs

    public bool IsStaffsVMAvailable
    {
        get => IsAuthenticated;
    }

    public FullStaffSettingsViewModel StaffsVM
    {
        get => staffsVM;
        private set => SetProperty(ref staffsVM, value);
    }

    #endregion

    #region Settings

    public bool IsSettingsAvailable
    {
        get => IsGeneralSettingsVMAvailable || IsUsersVMAvailable || IsUserGroupsVMAvailable;
    }

    public bool IsGeneralSettingsVMAvailable
    {
        get => IsAuthenticated;
    }

    public GeneralSettingsViewModel GeneralSettingsVM
    {
        get => generalSettingsVM;
        private set => SetProperty(ref generalSettingsVM, value);
    }

    #endregion

    #region Users

    public UsersViewModel UsersVM
    {
        get => usersVM;
        private set => SetProperty(ref usersVM, value);
    }

    public bool IsUsersVMAvailable
    {
        get => IsAuthenticated;
    }

    #endregion

    #region UserGroups

    public UserGroupsViewModel UserGroupsVM
    {
        get => userGroupsVM;
        private set => SetProperty(ref userGroupsVM, value);
    }

    public bool IsUserGroupsVMAvailable
    {
        get => IsAuthenticated;
    }

    #endregion

    #region PrintSettings

    public bool IsPrintSettingsVMAvailable
    {
        get => IsAuthenticated;
    }

    public PrintSettingsViewModel PrintSettingsVM
    {
        get => printSettingsVM;
        private set => SetProperty(ref printSettingsVM, value);
    }

    #endregion

    #region Transactions

    public bool IsTransactionsAvailable
    {
        // The three Plan flags are not part of this group, so they do not affect whether the
        // transactions group is available.
        get => IsCustomersVMAvailable || IsQuotationsVMAvailable || IsInvoicesVMAvailable || IsRegulationsVMAvailable || IsExportsVMAvailable || IsQuotationReportsVMAvailable;
    }

    public bool IsCustomersVMAvailable
    {
        get => IsAuthenticated;
    }

    public bool IsQuotationsVMAvailable
    {
        get => IsAuthenticated;
    }

    public bool IsInvoicesVMAvailable
    {
        get => IsAuthenticated;
    }

    public bool IsRegulationsVMAvailable
    {
        get => IsAuthenticated;
    }

    public bool IsExportsVMAvailable
    {
        get => IsAuthenticated;
    }

    public bool IsPlanVMAvailable
    {
        get => IsAuthenticated;
    }

    public bool IsPlanArticleVMAvailable
    {
        get => IsAuthenticated;
    }

    public bool IsPlanStaffVMAvailable
    {
        get => IsAuthenticated;
    }

    public bool IsQuotationReportsVMAvailable
    {
        get => IsAuthenticated;
    }

    #endregion

    private readonly string viewTitle = string.Empty;
    private readonly string viewSubTitle = string.Empty;

    /// <summary>
    /// Passes null to the base constructor and subscribes to account changes only when an
    /// AccountStore exists; without one, sign-in events never reach this instance.
    /// </summary>
    public MainViewModel() : base(null)
    {
        if (AccountStore is not null)
        {
            AccountStore.OnAccountChanged += AccountStore_OnAccountChanged;
        }

        // Generate a FormDialogIdentifier
        FormDialogIdentifier = Guid.NewGuid().ToString();

        // Compute view Title
        viewTitle = AssemblyHelper.AppName ?? string.Empty;
        viewSubTitle = AssemblyHelper.CurrentVersion ?? string.Empty;
    }

    /// <summary>
    /// Logs, then raises every availability notification so the initial bindings reflect the
    /// current authentication state.
    /// </summary>
    protected override async Task OnLoadedAsync()
    {
        _logger.Info("MainViewModel instantiated !");
        await RefreshCoreAsync();
    }

    /// <summary>
    /// The availability flags are computed rather than stored, so nothing notifies the UI when
    /// authentication changes; this method raises PropertyChanged for each of them by hand, and a
    /// new flag must be added here or its binding will not update.
    /// </summary>
    protected override Task<object> RefreshCoreAsync()
    {
        OnPropertyChanged(nameof(IsAuthenticated));
        OnPropertyChanged(nameof(UserDisplay));
        OnPropertyChanged(nameof(IsHomeAvailable));
        OnPropertyChanged(nameof(IsSettingsAvailable));
        OnPropertyChanged(nameof(IsGeneralSettingsVMAvailable));
        OnPropertyChanged(nameof(IsUsersVMAvailable));
        OnPropertyChanged(nameof(IsUserGroupsVMAvailable));
        OnPropertyChanged(nameof(IsPrintSettingsVMAvailable));
        OnPropertyChanged(nameof(IsArticlesAvailable));
        OnPropertyChanged(nameof(IsArticlesVMAvailable));
        OnPropertyChanged(nameof(IsMovementsVMAvailable));
        OnPropertyChanged(nameof(IsNomenclaturesVMAvailable));
        OnPropertyChanged(nameof(IsKitsVMAvailable));
        OnPropertyChanged(nameof(IsVehiclesVMAvailable));
        OnPropertyChanged(nameof(IsStaffsVMAvailable));
        OnPropertyChanged(nameof(IsCustomersVMAvailable));
        OnPropertyChanged(nameof(IsQuotationsVMAvailable));
        OnPropertyChanged(nameof(IsInvoicesVMAvailable));
        OnPropertyChanged(nameof(IsRegulationsVMAvailable));
        OnPropertyChanged(nameof(IsExportsVMAvailable));
        OnPropertyChanged(nameof(IsPlanVMAvailable));
        OnPropertyChanged(nameof(IsPlanArticleVMAvailable));
        OnPropertyChanged(nameof(IsPlanStaffVMAvailable));
        OnPropertyChanged(nameof(IsQuotationReportsVMAvailable));
        OnPropertyChanged(nameof(IsTransactionsAvailable));

        // Refresh login ViewModel
        if (!IsAuthenticated)
        {
            // LoginViewModel's getter creates an instance on demand, so this refreshes either the
            // existing login form or a new one.
            LoginViewModel?.RefreshCommand.Execute(null);
        }
        else
        {
            var viewModel = CurrentViewModel;
        }

        // Avoids some warnings
        return Task.FromResult<object>(null!);
    }

    /// <summary>
    /// Searches the main window's visual tree on first use and caches the result; a null result is
    /// not kept, so the search repeats until the menu is found.
    /// </summary>
    private SideMenu? SideMenu => sideMenu ??= Application.Current.MainWindow.FindChild<SideMenu>();

    private SideMenu? sideMenu;

    /// <summary>
    /// Notifies the logout command and the user properties first, then refreshes all flags.
    /// RefreshCoreAsync is not awaited, but it completes synchronously. Only after that, and only
    /// when signed in, are the section view models rebuilt, so each sign-in gets fresh instances.
    /// </summary>
    private void AccountStore_OnAccountChanged()
    {
        AuthLogoutCommand.NotifyCanExecuteChanged();
        OnPropertyChanged(nameof(IsAuthenticated));
        OnPropertyChanged(nameof(UserDisplay));

        RefreshCoreAsync();

        if (IsAuthenticated)
        {
            HomeVM = new HomeViewModel();
            ArticlesVM = new ArticlesViewModel();
            MovementsVM = new MovementsViewModel();
            NomenclaturesVM = new NomenclaturesViewModel();
            KitsVM = new KitsViewModel();
            VehiclesVM = new FullVehicleSettingsViewModel();
            StaffsVM = new FullStaffSettingsViewModel();
            GeneralSettingsVM = new GeneralSettingsViewModel();
            UsersVM = new UsersViewModel();
            UserGroupsVM = new UserGroupsViewModel();
            PrintSettingsVM = new PrintSettingsViewModel();
            CustomersVM = new CustomersViewModel();
            QuotationsVM = new QuotationsViewModel();
            InvoicesVM = new InvoicesViewModel();
            RegulationsVM = new RegulationsViewModel();
            ExportsVM = new ExportsViewModel();
            PlanVM = new PlanViewModel();
            PlanArticleVM = new PlanArticleViewModel();
            PlanStaffVM = new PlanStaffViewModel();
            QuotationReportsVM = new QuotationReportsViewModel();
            IsDrawerOpen = true;
            // Clearing the field means the next read of LoginViewModel creates a new, empty login
            // form for the following sign-in.
            LoginViewModel = null;

            // Select the first side menu item
            if (SideMenu is not null)
            {
                // Picks the first child of the first top-level entry: with a header "Home" holding
                // items "Dashboard" and "News", "Dashboard" is selected; nothing happens when the
                // first entry is not a SideMenuItem or has no children.
                if (SideMenu.Items[0] is SideMenuItem sideMenuItem && sideMenuItem.HasItems && sideMenuItem.Items[0] is SideMenuItem menuItem)
                {
                    SelectMenuItem(menuItem);
                }
            }
        }
    }

    #region Login

    /// <summary>
    /// Sends RequestRefreshQuotations before opening the dialog. IsAboutActive keeps a second About
    /// dialog from opening while one is shown, and the awaited dialog returns only once it is
    /// closed.
    /// </summary>
    [RelayCommand]
    private async Task AboutAsync()
    {
        Messenger_SendMessage(new RequestRefreshQuotations());

        // IsAboutActive false
        if (!IsAboutActive)
        {
            _aboutViewModel = new AboutViewModel();

            IsAboutActive = true;
            await ShowAsDialogAsync<AboutView>(_aboutViewModel);
        }

        IsAboutActive = false;
        _aboutViewModel = null;
    }

    private bool isAboutActive;

    /// <summary>
    /// The setter also re-evaluates AuthLogoutCommand, because CanAuthLogout blocks logout while
    /// the About dialog is open.
    /// </summary>
    public bool IsAboutActive
    {
        get => isAboutActive;
        set
        {
            SetProperty(ref isAboutActive, value);
            AuthLogoutCommand.NotifyCanExecuteChanged();
        }
    }

    private AboutViewModel _aboutViewModel;

    /// <summary>
    /// Never returns null: a missing instance is created on the next read.
    /// </summary>
    public LoginViewModel LoginViewModel
    {
        get => loginViewModel ??= new LoginViewModel();
        private set => SetProperty(ref loginViewModel, value);
    }

    private LoginViewModel loginViewModel;

    /// <summary>
    /// Created on first access; its CanExecute is CanAuthLogout, which is why account changes and
    /// IsAboutActive call NotifyCanExecuteChanged on it.
    /// </summary>
    public AsyncRelayCommand AuthLogoutCommand => authLogoutCommand ??= new AsyncRelayCommand(AuthLogoutAsync, CanAuthLogout);
    private AsyncRelayCommand authLogoutCommand;

    private bool CanAuthLogout()
    {
        return IsAuthenticated && !IsAboutActive;
    }

    /// <summary>
    /// When signed in, logout is refused if any HandyControl window other than the main window is
    /// open, and the user is warned to save that work first. Exceptions from the service logout or
    /// the resets are swallowed, but RefreshAsync and closing the drawer run either way.
    /// </summary>
    private async Task AuthLogoutAsync()
    {
        if (IsAuthenticated)
        {
            // Any remaining windows ?
            var windowList = Application.Current.Windows.OfType<HandyControl.Controls.Window>().Where(w => w != Application.Current.MainWindow).ToList();
            if (windowList.Count > 0)
            {
                HandyControl.Controls.MessageBox.Show("Vous avez toujours des fenêtres en attente. Enregistrez votre travail avant de vous déconnecter !", "Déconnexion impossible", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.None);
                return;
            }
        }

        try
        {
            await _serviceManager.LogoutAsync();

            // Reset login viewmodel
            LoginViewModel = null!;
            // Only these section view models are reset; NomenclaturesVM and KitsVM will be
            // recreated by their getters on the next read.
            UsersVM = null!;
            UserGroupsVM = null!;
            ArticlesVM = null!;
            MovementsVM = null!;
            VehiclesVM = null!;
            NomenclaturesVM = null!;
            KitsVM = null!;
            CustomersVM = null!;
            QuotationsVM = null!;
            InvoicesVM = null!;
            RegulationsVM = null!;
            ExportsVM = null!;
        }
        catch { }

        // Refresh property
        await RefreshAsync();

        IsDrawerOpen = false;
    }

    #endregion

    #region Theme

    /// <summary>
    /// Static and read from AppSettings, so SwitchTheme must raise its change notification
    /// explicitly.
    /// </summary>
    public static bool IsDarkTheme => AppSettings.AppTheme == HandyControl.Themes.ApplicationTheme.Dark;

    public RelayCommand SwitchThemeCommand => switchThemeCommand ??= new RelayCommand(SwitchTheme, CanSwitchTheme);
    private RelayCommand? switchThemeCommand;

    private bool CanSwitchTheme()
    {
        return true;
    }

    /// <summary>
    /// Any theme other than Light becomes Light, and Light becomes Dark; the setting is stored in
    /// AppSettings and then applied to the live HandyControl theme resources.
    /// </summary>
    private void SwitchTheme()
    {
        AppSettings.AppTheme = AppSettings.AppTheme == HandyControl.Themes.ApplicationTheme.Light ? HandyControl.Themes.ApplicationTheme.Dark : HandyControl.Themes.ApplicationTheme.Light;
        HandyControl.Themes.ThemeResources.Current.RequestedTheme = AppSettings.AppTheme;
        OnPropertyChanged(nameof(IsDarkTheme));
    }

    #endregion

    #region Menu

    /// <summary>
    /// A new command object is created on every read of this property.
    /// </summary>
    public RelayCommand<FunctionEventArgs<object>> SwitchMenuItemCommand => new(SwitchMenuItem);

    /// <summary>
    /// Ignores events whose Info is null or not a SideMenuItem.
    /// </summary>
    private void SwitchMenuItem(FunctionEventArgs<object>? info)
    {
        if (info is not null && info.Info is not null)
        {
            if (info.Info is SideMenuItem menuItem)
            {
                SelectMenuItem(menuItem);
            }
        }
    }

    /// <summary>
    /// First clears the selection across the whole menu tree. It then switches ExpandMode to
    /// ShowAll and back to ShowOne, because assigning the value it already holds would not register
    /// as a change, so the menu re-applies ShowOne. Finally it shows the item's Tag as the current
    /// view model; a null item, or a Tag that is not a ViewModelBase, leaves CurrentViewModel null.
    /// </summary>
    public void SelectMenuItem(SideMenuItem selectedMenuItem)
    {
        if (selectedMenuItem is not null)
        {
            UnselectOtherMenuItems(null, selectedMenuItem);

            if (SideMenu is not null)
            {
                SideMenu.ExpandMode = ExpandMode.ShowAll;
                SideMenu.ExpandMode = ExpandMode.ShowOne;
            }

            if (!selectedMenuItem.IsSelected)
            {
                selectedMenuItem.IsSelected = true;
            }
        }

        CurrentViewModel = selectedMenuItem?.Tag as ViewModelBase;
    }

    /// <summary>
    /// Called with null to start from the top-level items. It recurses through headers and clears
    /// every plain item. A header stays selected only when the chosen item is one of its direct
    /// children: for header A with a1 and a2, choosing a2 clears a1 and a2 and selects A, and
    /// SelectMenuItem then selects a2.
    /// </summary>
    private void UnselectOtherMenuItems(SideMenuItem? sideMenuItemToHandle, SideMenuItem selectedMenuItem)
    {
        if (sideMenuItemToHandle is null && SideMenu is not null)
        {
            foreach (var item in SideMenu.Items.OfType<SideMenuItem>())
            {
                UnselectOtherMenuItems(item, selectedMenuItem);
            }
        }
        else if (sideMenuItemToHandle is not null)
        {
            switch (sideMenuItemToHandle.Role)
            {
                case SideMenuItemRole.Header:
                    if (sideMenuItemToHandle.HasItems)
                    {
                        foreach (var item in sideMenuItemToHandle.Items.OfType<SideMenuItem>())
                        {
                            UnselectOtherMenuItems(item, selectedMenuItem);
                        }
                        sideMenuItemToHandle.IsSelected = sideMenuItemToHandle.Items.Contains(selectedMenuItem);
                    }
                    break;

                case SideMenuItemRole.Item:
                    sideMenuItemToHandle.IsSelected = false;
                    break;
            }
        }
    }

    #endregion

    #region ClosingOfWindow

    /// <summary>
    /// Created on first access and meant to receive the window's Closing event arguments.
    /// </summary>
    public RelayCommand<CancelEventArgs> ClosingWindowCommand => _closingWindowCommand ??= new RelayCommand<CancelEventArgs>(OnClosingWindow);

    private RelayCommand<CancelEventArgs> _closingWindowCommand;

    /// <summary>
    /// Applies only when signed in: closing is cancelled while other HandyControl windows are open,
    /// and otherwise the user must confirm; answering No cancels. When signed out the window closes
    /// without any prompt.
    /// </summary>
    private void OnClosingWindow(CancelEventArgs e)
    {
        if (IsAuthenticated && e is not null)
        {
            // Any remaining windows ?
            List<HandyControl.Controls.Window> windowList = Application.Current.Windows.OfType<HandyControl.Controls.Window>().Where(w => w != Application.Current.MainWindow).ToList();
            if (windowList.Count > 0)
            {
                HandyControl.Controls.MessageBox.Show("Vous avez toujours des fenêtres en attente. Enregistrez votre travail avant de quitter l'application !", "Fermeture impossible", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.None);
                e.Cancel = true;
                return;
            }

            if (HandyControl.Controls.MessageBox.Show("Voulez vous quitter l'application ?", "Vous nous quittez ?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.None) == MessageBoxResult.No)
            {
                if (e is not null)
                {
                    e.Cancel = true;
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// The section view model currently shown, set by SelectMenuItem from the selected menu item's
    /// Tag.
    /// </summary>
    public ViewModelBase CurrentViewModel
    {
        get => _currentViewModel;
        set => SetProperty(ref _currentViewModel, value);
    }
    private ViewModelBase _currentViewModel;

    /// <summary>
    /// Builds the web application's address from AppSettings.WebApiBaseUri through
    /// TransformLastSegment with "webapi" and "webapp", then opens it with shell execution so the
    /// system's default handler takes it. Any failure to start it is ignored.
    /// </summary>
    [RelayCommand]
    private void NavigateTo()
    {
        var uri = AppSettings.WebApiBaseUri.TransformLastSegment("webapi", "webapp");

        try
        {
            Process.Start(new ProcessStartInfo(uri) { UseShellExecute = true });
        }
        catch { }
    }

    /// <summary>
    /// Detaches the handler added in the constructor so AccountStore no longer calls into this
    /// instance.
    /// </summary>
    protected override void DisposeManaged()
    {
        base.DisposeManaged();
        if (AccountStore is not null)
        {
            AccountStore.OnAccountChanged -= AccountStore_OnAccountChanged;
        }
    }
}
