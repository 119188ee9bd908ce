using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.UI.Desktop.Shared.Extensions;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

/// <summary>
/// Modèle d'un fichier spécifique à un devis à afficher
/// </summary>
public partial class QuotationSpecificAppFilesViewModel 
    : ListViewModelBase<QuotationSpecificAppFileToList>
{
    #region Propriétés
    
    /// <summary>
    /// Propriété liée à notre vue
    /// </summary>
    public override IReadOnlyList<SortMemberValue> SortMembers
        => new []
        {
            new SortMemberValue(nameof(QuotationSpecificAppFileToList.Name), "Nom du fichier"),
            new SortMemberValue(nameof(QuotationSpecificAppFileToList.Extension), "Extension"),
            new SortMemberValue(nameof(QuotationSpecificAppFileToList.Size), "Taille"),
        };

    /// <summary>
    /// Both stay at their defaults (0 and the enum default) when the parameterless constructor is
    /// used, and searches then run with that id.
    /// </summary>
    readonly int QuotationId;
    readonly QuotationState QuotationState;

    #endregion

    #region Constructeurs

    /// <summary>
    /// Constructeur par défaut
    /// </summary>
    public QuotationSpecificAppFilesViewModel()
    {}
    
    /// <summary>
    /// Constructeur lié au devis
    /// </summary>
    public QuotationSpecificAppFilesViewModel(int quotationId, QuotationState quotationState)
    {
        QuotationId = quotationId;
        QuotationState = quotationState;
    }

    #endregion
    
    #region Méthodes internes
    
    /// <summary>
    /// Méthode chargée de récupérer les éléments à afficher potentiellement depuis le serveur
    /// </summary>
    public override async Task<BaseSearchResponse<QuotationSpecificAppFileToList>?> SearchCoreAsync()
        => await _serviceManager.GetQuotationSpecificAppFileSearchAsync(QuotationId, null, PaginationRequest.Empty);
    
    /// <summary>
    /// Méthode chargée de l'ajout d'un élément à la liste
    /// </summary>
    protected override async Task AddAsync()
        => await AddFileAsync();
    
    /// <summary>
    /// Méthode chargée d'ajouter un fichier
    /// </summary>
    /// <param name="newFile">Nouveau fichier</param>
    [RelayCommand(AllowConcurrentExecutions = false)]
    async Task AddFileAsync(string? newFile = null)
    {
        // Le fichier n'est pas spécifié
        if (string.IsNullOrWhiteSpace(newFile))
        {
            // Choix du nouveau fichier
            newFile = FileExtensions.GetFileOnSystem();
        }

        // Un fichier a été choisi
        if (!string.IsNullOrWhiteSpace(newFile))
        {
            // The second argument is true only while the quotation is still being created. The
            // chosen path goes to the edit dialog; nothing is saved here.
            var viewModelDialog = new QuotationSpecificAppFileEditViewModel(QuotationId, QuotationState == QuotationState.CreationInProgress, newFile);
            var result = await ShowAsWindowDialogAsync<AppFileEditView, UI.Shared.Model.BQuotationSpecificAppFileToEdit>(viewModelDialog);

            // The list is reloaded only when the dialog returns a result; a null result leaves it
            // as it is.
            if(result != null)
                RefreshCommand.Execute(null);
        }
    }

    
    /// <summary>
    /// Méthode chargée d'éditer l'élément passé en paramètre
    /// </summary>
    /// <param name="obj">Élément à éditer</param>
    protected override async Task EditAsync(QuotationSpecificAppFileToList obj)
    {
        // A null argument falls back to the current selection.
        obj ??= SelectedItem;
        // Items without a QuotationId are skipped, because the edit dialog needs it as its first
        // argument.
        if (obj is not null && obj.QuotationId.HasValue)
        {
            var viewModelDialog = new QuotationSpecificAppFileEditViewModel(obj.QuotationId.Value, obj.Id);
            var result = await ShowAsWindowDialogAsync<AppFileEditView, UI.Shared.Model.BQuotationSpecificAppFileToEdit>(viewModelDialog);

            if(result != null)
                RefreshCommand.Execute(null);
        }
    }
    
    /// <summary>
    /// Méthode chargée de la suppression d'un élément de la liste
    /// </summary>
    /// <param name="obj">Élément à supprimer</param>
    protected override async Task DeleteAsync(QuotationSpecificAppFileToList obj)
    {
        obj ??= SelectedItem;
        
        // Without a QuotationId no confirmation is shown and nothing is deleted.
        if (obj is not null && 
            obj.QuotationId.HasValue)
        {
            await ConfirmDeletionAndActAsync($"le fichier '{obj.NameWithExtension}'", async() =>
            {
                await _serviceManager.DeleteQuotationSpecificAppFileAsync(obj.QuotationId.Value, obj.Id);
            });
        }
    }

    /// <summary>
    /// Méthode intercepté lors d'un changement de sélection d'éléments
    /// </summary>
    protected override void OnSelectionChanged() { }

    /// <summary>
    /// Méthode surchargée pour l'affichage initial
    /// </summary>
    protected override async Task<object?> RefreshCoreAsync() 
        => await Task.FromResult<object?>(null);

    #endregion

}
