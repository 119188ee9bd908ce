using Vellevex.ERP.Model.Constants;

namespace Vellevex.ERP.Model.DTO;

/// <summary>
/// Classe de transfer d'objet pour l'intégration dans patato de articles de codes barre
/// </summary>
public class ArticleBarCodeToPrint
{
    public int? ArticleId { get; set; }
    public int? KitId { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// Recomputed on each read, so it always reflects the current four field values.
    /// </summary>
    public string BarCodeData => BarCodes.GetBarCodeData(ArticleId, KitId, Name, Description);
}
