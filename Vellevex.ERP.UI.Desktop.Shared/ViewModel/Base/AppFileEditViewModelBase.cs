using System.IO;
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.File;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.Configuration;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

/// <summary>
/// Classe de base pour les ViewModel associés à la saisie d'un fichier
/// </summary>
public abstract partial class AppFileEditViewModelBase<TAppFileToEdit> : FormViewModelBase<TAppFileToEdit>
    where TAppFileToEdit : BAppFileToEdit
{
    #region Abstract methods
    /// <summary>
    /// Echangés avec <see cref="FormViewModelBase{T}"/>
    /// </summary>
    protected abstract TAppFileToEdit BuildItemToEdit();

    /// <summary>
    /// Echangés avec <see cref="FormViewModelBase{T}"/>
    /// </summary>
    protected abstract Task<TAppFileToEdit> GetAppFileForEditAsync();

    /// <summary>
    /// Echangés avec <see cref="FormViewModelBase{T}"/>
    /// </summary>
    protected abstract Task<BaseSaveResponse> SaveElementAppFileAsync();
    #endregion

    /// <summary>
    /// Pour éléments à mettre à jour
    /// </summary>
    public Tuple<int?, int> elementAppFileToLoad;

    /// <summary>
    /// Pour éléments à créer
    /// </summary>
    public Tuple<int?, string>? newElementAppFile;

    #region Fields
    /// <summary>
    /// Set once the background upload finishes; a new file can be saved only after that.
    /// </summary>
    BlobFileUpload? NewFileUpload;
    CancellationToken NewFileUpload_CancelationToken;
    Progress<ProgressMessageBase> NewFileUpload_Progress;
    #endregion

    #region Properties
    [ObservableProperty]
    bool progressBarVisible = false;
    [ObservableProperty]
    bool progressBarIsIndeterminate = false;
    [ObservableProperty]
    int progressBarMinimum = 0;
    [ObservableProperty]
    int progressBarMaximum = 1;
    [ObservableProperty]
    int progressBarValue = 0;
    #endregion

    #region Overrides
    /// <summary>
    /// Géométrie associée à la vue
    /// </summary>
    public override Geometry? ViewGeometry => FindGeometry("FileStarFourPointsOutline");

    /// <summary>
    /// Titre associé à la vue
    /// </summary>
    public override string ViewTitle => ItemToEdit?.Id != null ? "Modification d'un fichier" : "Nouveau fichier";

    /// <summary>
    /// Sous-titre associé à la vue
    /// </summary>
    public override string ViewSubtitle => ItemToEdit?.Id != null ? $"{ItemToEdit?.Name}.{ItemToEdit?.Extension}" : "Création";
    #endregion

    #region Constructors
    /// <summary>
    /// Constructeur pour traitements de fichiers à créer
    /// </summary>
    /// <param name="elementId">Element parent associé</param>
    /// <param name="newFilePath">Chemin du nouveau fichier</param>
    public AppFileEditViewModelBase(int? elementId, string newFilePath)
    {
        // Creation mode: RefreshCoreAsync starts the upload of this path.
        newElementAppFile = new Tuple<int?, string>(elementId, newFilePath);
    }

    /// <summary>
    /// Constructeur pour traitements de fichiers à mettre à jour
    /// </summary>
    /// <param name="elementId">Element parent associé</param>
    /// <param name="appFileId">Identifiant du fichier</param>
    public AppFileEditViewModelBase(int? elementId, int appFileId)
    {
        // Edit mode: RefreshCoreAsync loads the existing file record.
        elementAppFileToLoad = new Tuple<int?, int>(elementId, appFileId);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Méthode exécutée par <see cref="ViewModelBase{TResult}.RefreshCommand"/>.<br/>
    /// Permet d'implémenter le traitement de rechargement du contenu.<br/>
    /// </summary>
    protected async override Task<object?> RefreshCoreAsync()
    {
        if (newElementAppFile != null)
        {
            // The upload is started without waiting, so the form opens while the file is
            // compressed and sent.
            Task.Factory.StartNew(() => UploadNewFileThreadAsync(newElementAppFile.Item2));
            ItemToEdit = BuildItemToEdit();
            // Clearing the tuple makes later refreshes do nothing, so the upload does not start
            // twice and user edits are not overwritten.
            newElementAppFile = null;
        }
        else if (elementAppFileToLoad != null)
        {
            ItemToEdit = await GetAppFileForEditAsync();
            // Cleared so a later refresh does not reload the record over the user's edits.
            elementAppFileToLoad = null;
        }
        return null;
    }

    async Task UploadNewFileThreadAsync(object? param)
    {
        if (param is string)
        {
            var newFilesPath = param as string;
            // A missing file ends the upload at once, with no progress bar shown.
            if (newFilesPath != null && File.Exists(newFilesPath))
            {
                // UI-bound properties are set through the dispatcher because this runs on a worker
                // thread.
                Application.Current?.Dispatcher?.Invoke(() =>
                {
                    ProgressBarVisible = true;
                    ProgressBarIsIndeterminate = true;
                });

                //compression de fichiers (nécessaire pour ne pas éparpiller les fichiers sur le serveur)
                var newFileName = Path.GetFileName(newFilesPath);
                var newFileDirectory = Path.GetDirectoryName(newFilesPath);
                var newFilesName = new List<string>() { newFileName };
                // Without a source directory or a temporary directory, no upload takes place.
                if (newFileDirectory != null && AppSettings.TempDirectory != null)
                {
                    try
                    {
                        var compressionResult = await _serviceManager.CompressElementsAsync(
                            newFileDirectory,
                            newFilesName,
                            AppSettings.TempDirectory,
                            default,
                            null);

                        NewFileUpload_CancelationToken = new CancellationToken();
                        NewFileUpload_Progress = new Progress<ProgressMessageBase>();
                        // Progress reports are copied to the progress bar values.
                        NewFileUpload_Progress.ProgressChanged += NewFileUpload_Progress_ProgressChanged;

                        NewFileUpload = await _serviceManager.AppFileUploadAsync(compressionResult,
                            NewFileUpload_CancelationToken,
                            0,
                            NewFileUpload_Progress);
                    }
                    catch (Exception exc)
                    {
                        // Failures are only logged; NewFileUpload then stays null and saving a new
                        // file creates no record.
                        _logger.Error(exc);
                    }

                    Application.Current?.Dispatcher?.Invoke(() =>
                    {
                        // Save availability is re-evaluated once the upload attempt ends, whether
                        // it succeeded or not.
                        SaveCommand?.NotifyCanExecuteChanged();
                        ProgressBarVisible = false;
                    });
                }
            }
        }
    }

    private void NewFileUpload_Progress_ProgressChanged(object? sender, ProgressMessageBase e)
    {
        Application.Current?.Dispatcher?.Invoke(() =>
        {
            ProgressBarIsIndeterminate = e.IsIndeterminate;
            ProgressBarMaximum = e.Maximum;
            ProgressBarValue = e.Value;
        });
    }

    /// <summary>
    /// Méthode exécutée par <see cref="FormViewModelBase{T}.LoadedCommand"/>.<br/>
    /// Permet d'implémenter le traitement de chargement de l'élément.
    /// </summary>
    protected async override Task OnLoadedAsync()
    {
        // Loading runs the same mode-dependent steps as a refresh.
        await RefreshCoreAsync();
    }    

    /// <summary>
    /// Exécutée par <see cref="FormViewModelBase{T}.SaveCommand"/>.<br/>
    /// Permet d'implémenter l'algorithme d'enregistrement de l'élément.
    /// </summary>
    /// <returns>Réponse contenant les informations sur le résultat de l'enregistrement</returns>
    /// <exception cref="ServiceManagerException"></exception>
    protected async override Task<BaseSaveResponse?> SaveCoreAsync()
    {                        
        // Cleared first so that a failed save leaves no earlier result behind.
        Result = null;
        BaseSaveResponse? result = null;
        if(ItemToEdit != null && ItemToEdit.Name != null && ItemToEdit.Extension != null)
        {
            // A new file record is created only from a finished upload; its id then links the file
            // in SaveElementAppFileAsync.
            if (ItemToEdit.Id == null && NewFileUpload != null)
            {
                ItemToEdit.Id = await _serviceManager.AppFileSaveAsync(NewFileUpload, ItemToEdit.Name, ItemToEdit.Extension);
            }

            // Without an id, from either the load or the upload, nothing is saved and null is
            // returned.
            if(ItemToEdit.Id != null)
            {
                result = await SaveElementAppFileAsync();
            }

            if (result != null && !result.HasErrors)
            {
                //définition uniquement si le résultat de l'enregistrement est positif
                Result = result;
            }
        }
        return result;
    }
    #endregion
}
