using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Tools;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BQuotationLineToEdit : BObjectWithId
{
    #region Properties

    [ObservableProperty]
    private int? quotationId;
    [ObservableProperty]
    private int? articleId;
    /// <summary>
    /// Also raises a change of IsNomenclatureSimulation, which is derived from this id.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNomenclatureSimulation))]
    private int? nomenclatureSimulationId;
    [ObservableProperty]
    private int? nomenclatureId;
    [ObservableProperty]
    private int? alternateNomenclatureId;
    [ObservableProperty]
    private int? kitId;
    [ObservableProperty]
    private short? lineLevel;
    [ObservableProperty]
    private string? lineLevelText;
    [ObservableProperty]
    private string? code;
    [ObservableProperty]
    private string? designation;
    [ObservableProperty]
    private decimal? quantity;
    [ObservableProperty]
    private VATRateToList? vATRate;
    [ObservableProperty]
    private string? unity;
    [ObservableProperty]
    private decimal? unitPriceCalculated;
    [ObservableProperty]
    private decimal? unitPriceForced;
    /// <summary>
    /// The user edits this value, but ResfreshLineCalculs may rewrite it when the calculation
    /// returns another discount.
    /// </summary>
    [ObservableProperty]
    private decimal? discountValueHT;
    /// <summary>
    /// These four totals are outputs of ResfreshLineCalculs; setting them directly triggers no
    /// recalculation.
    /// </summary>
    [ObservableProperty]
    private decimal? totalHT;
    [ObservableProperty]
    private decimal? totalHTBeforeDiscount;
    [ObservableProperty]
    private decimal? totalVAT;
    [ObservableProperty]
    private decimal? totalTTC;
    [ObservableProperty]
    private short lineIndex;
    [ObservableProperty]
    private bool isOptional;
    [ObservableProperty]
    private bool isOptionalSelected;
    [ObservableProperty]
    private bool hasSubTotal;
    [ObservableProperty]
    private int? nbLineBreakBefore;
    [ObservableProperty]
    private int? nbLineBreakAfter;
    [ObservableProperty]
    private bool isIncludedInTotal;
    [ObservableProperty]
    private bool hasNomenclatureOrKitConflict;
    [ObservableProperty]
    private NomenclatureOrKitConflictType? conflictType;

    /// <summary>
    /// Plain property: unlike the generated ones, changing it raises no change notification.
    /// </summary>
    public bool IsIncludedInOption { get; set; }

    private DocumentLineItemToList? selectedDocumentLineItem;
    public DocumentLineItemToList? SelectedDocumentLineItem
    {
        get => selectedDocumentLineItem;
        set
        {
            // SetProperty returns false when the same item is set again, so fields the user has
            // edited are not overwritten in that case.
            if (SetProperty(ref selectedDocumentLineItem, value))
            {
                ArticleId = value?.ArticleId;
                KitId = value?.KitId;
                NomenclatureId = value?.NomenclatureId;
                NomenclatureSimulationId = value?.NomenclatureSimulationId;
                Code = value?.LineCode;
                // When the selection is cleared, Designation becomes empty rather than null, while
                // Code becomes null.
                Designation = value?.Designation ?? "";
                // Only an article brings a price; for any other item the previous
                // UnitPriceCalculated stays. Setting the price reruns the calculation.
                if (value?.IsArticle == true)
                {
                    UnitPriceCalculated = value.UnitPrice;
                    if (string.IsNullOrWhiteSpace(Unity))
                    {
                        Unity = value.Unity;
                    }
                }
            }
        }
    }

    #endregion

    #region Calculées

    public bool IsNomenclatureSimulation => NomenclatureSimulationId.HasValue;

    /// <summary>
    /// Ligne sans élément, code ni désignation
    /// </summary>
    public bool IsEmpty => ArticleId == null && KitId == null && NomenclatureId == null && NomenclatureSimulationId == null
        && string.IsNullOrWhiteSpace(Code) && string.IsNullOrWhiteSpace(Designation);

    /// <summary>
    /// Each input of the calculation reruns it, so the totals follow every edit.
    /// </summary>
    partial void OnQuantityChanged(decimal? value) => ResfreshLineCalculs();
    partial void OnVATRateChanged(VATRateToList? value) => ResfreshLineCalculs();
    partial void OnUnitPriceCalculatedChanged(decimal? value) => ResfreshLineCalculs();
    partial void OnUnitPriceForcedChanged(decimal? value) => ResfreshLineCalculs();
    partial void OnDiscountValueHTChanged(decimal? value) => ResfreshLineCalculs();

    #endregion

    #region Methods

    /// <summary>
    /// Initialise la ligne directement par ses identifiants, code et désignation ; avec un coût calculé, fixe aussi le prix
    /// </summary>
    public void SetDocumentLineItem(int? documentId, int? documentLineId, int? nomenclatureId, int? nomenclatureSimulationId,
                                    string? lineCode, string? name, string? designation, string? unity, decimal? calculatedCost)
    {
        // Goes through the other overload, and so through SelectedDocumentLineItem and its copying
        // of fields.
        SetDocumentLineItem(new DocumentLineItemToList(documentId, documentLineId, nomenclatureId, nomenclatureSimulationId, lineCode, name, designation, unity));

        // With no cost, quantity, unit and price are left as they are. With a cost of 12.5 on an
        // empty line, quantity becomes 1, unit becomes the argument or "U", and the price becomes
        // 12.5.
        if (calculatedCost.HasValue)
        {
            Quantity = Quantity ?? 1;
            Unity = Unity ?? unity ?? "U";
            UnitPriceCalculated = calculatedCost.Value;
        }
    }

    public void SetDocumentLineItem(DocumentLineItemToList line)
    {
        if (SelectedDocumentLineItem != line)
        {
            SelectedDocumentLineItem = line;
        }
    }

    public void ResfreshLineCalculs()
    {
        // The forced price wins over the calculated one: with forced null and calculated 10 the
        // price is 10, and with forced 8 it is 8. totalHT is passed as its default value.
        var result = DocumentsCalculs.GetDocumentLineCalculs(unitPriceHT: UnitPriceForced ?? UnitPriceCalculated,
                                                             totalHT: default,
                                                             quantity: Quantity,
                                                             discountValueHT: DiscountValueHT,
                                                             vatRate: VATRate?.Rate);

        // A null result clears all four totals.
        TotalHTBeforeDiscount = result?.TotalHTBeforeDiscount;
        TotalHT = result?.TotalHT;
        TotalTTC = result?.TotalTTC;
        TotalVAT = result?.TotalTVA;

        // Writing the discount back reruns this method through OnDiscountValueHTChanged. The
        // inequality check skips the write, and so the rerun, when the discount has not changed.
        if (result is not null && result.DiscountValueHT != DiscountValueHT)
        {
            DiscountValueHT = result.DiscountValueHT;
        }
    }

    /// <summary>
    /// Snapshot for the document totals. The VAT rate is passed as its number, which is null when
    /// no rate is chosen.
    /// </summary>
    public DocumentLineForCalculs ToDocumentLineForCalculs()
    {
        return new DocumentLineForCalculs
        {
            IsOptional = IsOptional,
            IsOptionalSelected = IsOptionalSelected,
            IsIncludedInTotal = IsIncludedInTotal,
            IsIncludedInOption = IsIncludedInOption,
            TotalHTBeforeDiscount = TotalHTBeforeDiscount,
            DiscountValueHT = DiscountValueHT,
            TotalHT = TotalHT,
            TotalTVA = TotalVAT,
            TotalTTC = TotalTTC,
            VATRate = VATRate?.Rate,
        };
    }

    #endregion
}
