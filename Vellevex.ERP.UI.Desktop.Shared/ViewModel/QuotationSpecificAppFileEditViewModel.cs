using System.IO;
using Fenvanex.Framework.Net.Tools;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.UI.Desktop.Shared.Extensions;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

/// <summary>
/// Modèle d'un fichier spécifique d'un devis pour des éléments éditables
/// </summary>
internal class QuotationSpecificAppFileEditViewModel
    : AppFileEditViewModelBase<BQuotationSpecificAppFileToEdit>
{
    #region Propriétés
    
    // <summary>Booléen disant si le fichier doit être directement intégré dans la composition</summary>
    readonly bool IsIncludedInComposition;
    
    #endregion
    
    #region Constructeurs

    /// <summary>
    /// Constructeur d'un nouveau fichier 
    /// </summary>
    /// <param name="quotationId">Identifiant du devis propriétaire du fichier</param>
    /// <param name="isIncludedInComposition">Booléen disant si le fichier doit être directement intégré dans la composition</param>
    /// <param name="newFilePath">Chemin vers le nouveau fichier</param>
    public QuotationSpecificAppFileEditViewModel(int quotationId, bool isIncludedInComposition, string newFilePath) 
        : base(quotationId, newFilePath)
    {
        // Only a new file gets this flag from the caller. The existing-file constructor leaves it
        // at false, and BuildItemToEdit is the only place shown that reads it.
        IsIncludedInComposition = isIncludedInComposition;
    }

    /// <summary>
    /// Constructeur d'un fichier existant
    /// </summary>
    /// <param name="quotationId">Identifiant du devis</param>
    /// <param name="appFileId">Identifiant du fichier</param>
    public QuotationSpecificAppFileEditViewModel(int quotationId, int appFileId)
        : base(quotationId, appFileId)
    {
    }

    #endregion

    #region Méthodes internes
    
    /// <summary>
    /// Cette fonction fabrique la propriété ItemToEdit depuis l'élément sélectionné et la page de navigation
    /// </summary>
    protected override BQuotationSpecificAppFileToEdit? BuildItemToEdit()
    {
        // Nouvel élément
        if (newElementAppFile is null)
            return null;
        
        // Item2 is the file path and Item1 the quotation id. The size is read from disk when this
        // runs, and CreatedDate takes the local clock. Path.GetExtension keeps the leading dot and
        // splits only at the last one, so "plan.v2.pdf" gives Name "plan.v2" and Extension ".pdf".
        // A file with no extension gets an empty Extension.
        return new BQuotationSpecificAppFileToEdit
              {
                  Size = FileTools.GetSize(newElementAppFile.Item2),
                  CreatedDate = DateTime.Now,
                  Extension = Path.GetExtension(newElementAppFile.Item2),
                  Name = Path.GetFileNameWithoutExtension(newElementAppFile.Item2),
                  QuotationId = newElementAppFile.Item1,
                  IsIncludedInComposition = IsIncludedInComposition
              };
    }

    /// <summary>
    /// Fonction qui demande à la couche serveur de renvoyer l'élément à éditer
    /// </summary>
    protected override async Task<BQuotationSpecificAppFileToEdit?> GetAppFileForEditAsync()
        => elementAppFileToLoad is not null && elementAppFileToLoad.Item1.HasValue
            ? await _serviceManager.GetQuotationSpecificAppFileForEditAsync(elementAppFileToLoad.Item1.Value, elementAppFileToLoad.Item2)
            : null;

    /// <summary>
    /// Fonction qui demande à la couche serveur de sauvegarder l'élément à éditer
    /// </summary>
    protected override async Task<BaseSaveResponse?> SaveElementAppFileAsync()
        => ItemToEdit is not null
            ? await _serviceManager.SaveQuotationSpecificAppFileAsync(ItemToEdit)
            : null;
    #endregion
}
