using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using HandyControl.Tools.Extension;
using Nito.AsyncEx;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

/// <summary>
/// Classe décrivant le comportement d'un ViewModel "complexe" qui exécute une saisie
/// </summary>
public abstract partial class FormViewModelBase : ViewModelBase, IDialogResultable<object>
{
    /// <summary>
    /// Accédé depuis <see cref="ElementSelectionViewModelBase{TElement}"/>
    /// </summary>
    /// <param name="indexToSelect"></param>
    internal void SelectTabByIndex(int indexToSelect)
    {
        // Assign only when the index differs, so re-selecting the current tab raises no
        // PropertyChanged.
        if (SelectedTabIndex != indexToSelect)
        {
            SelectedTabIndex = indexToSelect;
        }
    }

    #region Abstract methods
    /// <summary>
    /// Echangée avec <see cref="CancelCommand"/>
    /// </summary>
    protected abstract Task CancelAsync();

    /// <summary>
    /// Echangée avec <see cref="SaveAndStayCommand"/>
    /// </summary>
    protected abstract Task SaveAndStayAsync();

    /// <summary>
    /// Echangée avec <see cref="SaveCommand"/>
    /// </summary>
    protected abstract Task<int?> SaveAsync();

    /// <summary>
    /// Echangée avec <see cref="SaveCoreAsync"/>
    /// </summary>
    protected abstract Task<BaseSaveResponse?> SaveCoreAsync();

    /// <summary>
    /// Echangée avec <see cref="WindowClosingCommand"/>
    /// </summary>
    /// <exception cref="ServiceManagerException"></exception>
    [RelayCommand]
    public abstract Task WindowClosing(CancelEventArgs e);
    #endregion

    #region Fields
    /// <summary>
    /// Utilisé par la méthode SaveAsync()
    /// </summary>
    protected readonly AsyncLock SavingLock = new();

    /// <summary>
    /// Gestion de la sélection de l'onglet
    /// </summary>
    [ObservableProperty]
    int selectedTabIndex;
    #endregion

    #region Overrides
    /// <summary>
    /// Indique si le contrôle est actif
    /// </summary>
    public override bool IsEnabled => base.IsEnabled && !RefreshCommand.IsRunning && !SaveCommand.IsRunning && !LoadedCommand.IsRunning;

    /// <summary>
    /// Statut
    /// </summary>
    public override string? Status
    {
        get
        {
            // Any base status (loading or refreshing) wins; the saving text is used only when the
            // base reports nothing.
            var status = base.Status;
            if (string.IsNullOrWhiteSpace(status))
            {
                if (SaveCommand.IsRunning)
                {
                    status = "Enregistrement en cours...";
                }
                else if (SaveAndStayCommand.IsRunning)
                {
                    status = "Enregistrement en cours...";
                }
            }
            return status;
        }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Action appliquée pour fermeture
    /// </summary>
    public virtual Action CloseAction { get; set; } = () => { };
    #endregion

    #region Command properties and methods
    /// <summary>
    /// Commands are created on first access and cached, so every binding and handler sees the same
    /// instance and the same IsRunning.
    /// </summary>
    private AsyncRelayCommand? cancelCommand;
    /// <summary>
    /// Commande associée à <see cref="CancelAsync"/>
    /// </summary>
    public AsyncRelayCommand CancelCommand => cancelCommand ??= new AsyncRelayCommand(CancelAsync, CanCancel);
    /// <summary>
    /// Logique associée à <see cref="CancelCommand"/>: Teste l'exécution de la commande
    /// </summary>
    protected virtual bool CanCancel() => !SaveCommand.IsRunning;

    /// <summary>
    /// SaveCommand and SaveAndStayCommand share CanSave, so both buttons are always enabled or
    /// disabled together.
    /// </summary>
    private AsyncRelayCommand? saveCommand;
    /// <summary>
    /// Commande associée à <see cref="SaveAsync"/>
    /// </summary>
    public AsyncRelayCommand SaveCommand => saveCommand ??= new AsyncRelayCommand(SaveAsync, CanSave);

    private AsyncRelayCommand? saveAndStayCommand;
    /// <summary>
    /// Commande associée à <see cref="SaveAndStayAsync"/>
    /// </summary>
    public AsyncRelayCommand SaveAndStayCommand => saveAndStayCommand ??= new AsyncRelayCommand(SaveAndStayAsync, CanSave);

    /// <summary>
    /// Logique associée à <see cref="SaveCommand"/>: Teste l'exécution de la commande
    /// </summary>
    protected virtual bool CanSave() => true;

    protected virtual void SaveCommandStateChanged()
    {
        OnPropertyChanged(nameof(IsEnabled));
        OnPropertyChanged(nameof(Status));
    }
    #endregion

    /// <summary>
    /// Résultat associé à la saisie
    /// </summary>
    public virtual object? Result { get; set; }

    /// <summary>
    /// Constructeur
    /// </summary>
    public FormViewModelBase() : base(null)
    {
        // Reading SaveCommand here creates it, so IsEnabled, Status and CanCancel follow a running
        // save from the first use. The base receives null, so it generates a new GUID as dialog
        // identifier.
        SaveCommand.PropertyChanged += SaveCommand_PropertyChanged;
    }

    private void SaveCommand_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // CanExecute is re-queried only on IsRunning transitions, because CanCancel depends on
        // SaveCommand.IsRunning. IsEnabled and Status are raised for any property change.
        if (sender != null && e.PropertyName == nameof(AsyncRelayCommand.IsRunning))
        {
            SaveCommand?.NotifyCanExecuteChanged();
            CancelCommand?.NotifyCanExecuteChanged();
        }

        OnPropertyChanged(nameof(IsEnabled));
        OnPropertyChanged(nameof(Status));
    }

    /// <summary>
    /// Méthode accédée depuis <see cref="ViewModelBase{TResult}"/>
    /// </summary>
    protected override void RefreshCommandStateChanged()
    {
        // Refresh running disables the form through IsEnabled; the titles are raised too because
        // they may depend on freshly loaded data.
        RefreshCommand?.NotifyCanExecuteChanged();
        OnPropertyChanged(nameof(IsEnabled));
        OnPropertyChanged(nameof(ViewTitle));
        OnPropertyChanged(nameof(ViewSubtitle));
        OnPropertyChanged(nameof(ViewGeometry));
        OnPropertyChanged(nameof(Status));
    }

    /// <summary>
    /// Méthode accédée depuis <see cref="ViewModelBase{TResult}"/>
    /// </summary>
    protected override void LoadedCommandStateChanged()
    {
        // LoadedCommand.IsRunning is part of IsEnabled here, so its start and end must re-evaluate
        // the save button and the enabled state.
        SaveCommand?.NotifyCanExecuteChanged();
        OnPropertyChanged(nameof(IsEnabled));
        OnPropertyChanged(nameof(ViewTitle));
        OnPropertyChanged(nameof(ViewSubtitle));
        OnPropertyChanged(nameof(ViewGeometry));
        OnPropertyChanged(nameof(Status));
    }

    /// <summary>
    /// Méthode exécutée par TDispose()
    /// </summary>
    protected override void DisposeManaged()
    {
        // Base first: it unregisters the messenger and unhooks the refresh and loaded handlers.
        base.DisposeManaged();

        // The backing field is tested instead of SaveCommand, so disposing never creates a command
        // just to unhook it.
        if (saveCommand != null)
        {
            saveCommand.PropertyChanged -= SaveCommand_PropertyChanged;
        }
    }
}
