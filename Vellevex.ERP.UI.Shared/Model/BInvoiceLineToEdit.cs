using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Tools;

namespace Vellevex.ERP.UI.Shared.Model;

public class BInvoiceLineToEdit : BObjectWithId
{
    #region Properties

    private int? _invoiceId;
    public int? InvoiceId
    {
        get => _invoiceId;
        set => SetProperty(ref _invoiceId, value);
    }

    private DocumentLineItemToList? selectedDocumentLineItem;
    public DocumentLineItemToList? SelectedDocumentLineItem
    {
        get
        {
            return selectedDocumentLineItem;
        }
        set
        {
            // Copying runs only when the selection actually changes; a null selection clears
            // ArticleId and Code and sets Designation to an empty string rather than null.
            if (this.SetProperty(ref selectedDocumentLineItem, value))
            {
                ArticleId = value?.ArticleId;
                Code = value?.LineCode;
                Designation = value?.Designation ?? "";
                // The item's unit is taken only for article items and only when the line has no
                // non-blank unit yet, so a unit already entered on the line is kept.
                if (value?.IsArticle == true && string.IsNullOrWhiteSpace(Unity))
                {
                    Unity = value?.Unity;
                }
            }
        }
    }

    private int? _articleId;
    /// <summary>
    /// Gets or sets the article identifier.
    /// </summary>
    public int? ArticleId
    {
        get => _articleId;
        set => SetProperty(ref _articleId, value);
    }

    private int? _nomenclatureId;
    public int? NomenclatureId
    {
        get => _nomenclatureId;
        set => SetProperty(ref _nomenclatureId, value);
    }

    private short? _lineLevel;
    public short? LineLevel
    {
        get => _lineLevel;
        set => SetProperty(ref _lineLevel, value);
    }


    private string? _lineLevelText;
    public string? LineLevelText
    {
        get => _lineLevelText;
        set => SetProperty(ref _lineLevelText, value);
    }

    private string? _code;
    public string? Code
    {
        get => _code;
        set => SetProperty(ref _code, value);
    }

    private string? _designation;
    public string? Designation
    {
        get => _designation;
        set => SetProperty(ref _designation, value);
    }

    private decimal? _quantity;
    public decimal? Quantity
    {
        get => _quantity;
        set
        {
            // SetProperty returns false for an equal value, so re-entering the same quantity does
            // not recompute the totals.
            if (this.SetProperty(ref _quantity, value))
            {
                this.RefreshLineCalculs();
            }
        }
    }

    private VATRateToList? _vatRate;
    public VATRateToList? VATRate
    {
        get => _vatRate;
        set
        {
            if (this.SetProperty(ref _vatRate, value))
            {
                this.RefreshLineCalculs();
            }
        }
    }

    private string? _unity;
    public string? Unity
    {
        get => _unity;
        set => SetProperty(ref _unity, value);
    }

    private decimal? _unitPrice;
    public decimal? UnitPrice
    {
        get => _unitPrice;
        set
        {
            if (this.SetProperty(ref _unitPrice, value))
            {
                this.RefreshLineCalculs();
            }
        }
    }

    private decimal? _discountValueHT;
    public decimal? DiscountValueHT
    {
        get => _discountValueHT;
        set
        {
            if (this.SetProperty(ref _discountValueHT, value))
            {
                this.RefreshLineCalculs();
            }
        }
    }

    /// <summary>
    /// TotalHT and the other total properties are written by RefreshLineCalculs, so a value set
    /// here directly is replaced on the next change to a pricing input.
    /// </summary>
    private decimal? _totalHT;
    public decimal? TotalHT
    {
        get => _totalHT;
        set => SetProperty(ref _totalHT, value);
    }

    private decimal? _totalHTBeforeDiscount;
    public decimal? TotalHTBeforeDiscount
    {
        get => _totalHTBeforeDiscount;
        set => SetProperty(ref _totalHTBeforeDiscount, value);
    }

    private decimal? _totalVAT;
    public decimal? TotalVAT
    {
        get => _totalVAT;
        set => SetProperty(ref _totalVAT, value);
    }

    private decimal? _totalTTC;
    public decimal? TotalTTC
    {
        get => _totalTTC;
        set => SetProperty(ref _totalTTC, value);
    }

    private short _lineIndex;
    public short LineIndex
    {
        get => _lineIndex;
        set => SetProperty(ref _lineIndex, value);
    }

    /// <summary>
    /// Links back to the quotation line this line was created from; the quotation-line constructor
    /// fills it from that line's Id, and ToAvoirLine does not carry it over.
    /// </summary>
    private int? _quotationLineId;
    public int? QuotationLineId
    {
        get => _quotationLineId;
        set => SetProperty(ref _quotationLineId, value);
    }

    #endregion

    public bool IsIncludedInTotal { get; set; }

    private bool _hasSubTotal;
    public bool HasSubTotal
    {
        get => _hasSubTotal;
        set => SetProperty(ref _hasSubTotal, value);
    }

    private int? _nbLineBreakBefore;
    public int? NbLineBreakBefore
    {
        get => _nbLineBreakBefore;
        set => SetProperty(ref _nbLineBreakBefore, value);
    }

    private int? _nbLineBreakAfter;
    public int? NbLineBreakAfter
    {
        get => _nbLineBreakAfter;
        set => SetProperty(ref _nbLineBreakAfter, value);
    }

    #region Methods

    /// <summary>
    /// Rebuilds the selected item from the line's current ArticleId, Code and Designation;
    /// assigning it runs the SelectedDocumentLineItem setter, which writes values back to the line
    /// and may fill Unity.
    /// </summary>
    internal void SetDocumentLineItem()
    {
        this.SetDocumentLineItem(articleId: this.ArticleId,
                                 lineCode: this.Code,
                                 name: this.Designation);
    }

    /// <summary>
    /// Sets the data for this line from the provided parameters. Pour initialiser une ligne directement par code/designation
    /// </summary>
    public void SetDocumentLineItem(int? articleId,
                                    string? lineCode,
                                    string? name,
                                    int? quantity = default,
                                    string? unit = default,
                                    decimal? calculatedCost = default)
    {
        var line = new DocumentLineItemToList(articleId,
                                              lineCode: lineCode,
                                              name: name);
        SetDocumentLineItem(line);

        // Quantity and unit already on the line win over the arguments, which in turn win over the
        // defaults 1 and "U"; for example, with no quantity on the line and none passed, a
        // calculatedCost of 12.5 gives Quantity 1, Unity "U" and UnitPrice 12.5, and the Quantity
        // and UnitPrice setters recompute the totals.
        if (calculatedCost.HasValue)
        {
            this.Quantity = this.Quantity ?? quantity ?? 1;
            this.Unity = this.Unity ?? unit ?? "U";
            this.UnitPrice = calculatedCost.Value;
        }
    }

    public void SetDocumentLineItem(DocumentLineItemToList line)
    {
        // Assigning only when the item differs under != avoids re-running the setter's copying of
        // article, code, designation and unit.
        if (this.SelectedDocumentLineItem != line)
        {
            SelectedDocumentLineItem = line;
        }
    }

    public void RefreshLineCalculs()
    {
        // totalHT is passed as null so the totals are derived from unit price, quantity, discount
        // and VAT rate rather than from an existing total.
        var result = DocumentsCalculs.GetDocumentLineCalculs(unitPriceHT: this.UnitPrice,
                                                             totalHT: default,
                                                             quantity: this.Quantity,
                                                             discountValueHT: this.DiscountValueHT,
                                                             vatRate: this.VATRate?.Rate);

        // When the calculation returns null, all four totals are cleared.
        this.TotalHTBeforeDiscount = result?.TotalHTBeforeDiscount;
        this.TotalHT = result?.TotalHT;
        this.TotalTTC = result?.TotalTTC;
        this.TotalVAT = result?.TotalTVA;

        if (result is not null)
        {
            // The calculation may return an adjusted discount; writing it through the
            // DiscountValueHT setter triggers one more refresh, which stops once the returned
            // discount equals the stored one.
            if (result.DiscountValueHT != this.DiscountValueHT)
            {
                this.DiscountValueHT = result.DiscountValueHT;
            } 
        }
    }

    public DocumentLineForCalculs ToDocumentLineForCalculs()
    {
        // Invoice lines are never optional here, so every option flag is false and only
        // IsIncludedInTotal comes from the line.
        return new DocumentLineForCalculs
        {
            IsOptional = false,
            IsOptionalSelected = false,
            IsIncludedInTotal = this.IsIncludedInTotal,
            IsIncludedInOption = false,
            TotalHTBeforeDiscount = this.TotalHTBeforeDiscount,
            DiscountValueHT = this.DiscountValueHT,
            TotalHT = this.TotalHT,
            TotalTVA = this.TotalVAT,
            TotalTTC = this.TotalTTC,
            VATRate = this.VATRate?.Rate,
        };
    }

    #endregion

    #region Constructors

    public BInvoiceLineToEdit()
    {

    }

    /// <summary>
    /// UnitPrice takes the quotation line's forced price when present, otherwise its calculated
    /// price; InvoiceId is not set.
    /// </summary>
    public BInvoiceLineToEdit(BQuotationLineToEdit line)
    {
        ArticleId = line.ArticleId;
        NomenclatureId = line.NomenclatureId;
        LineIndex = line.LineIndex;
        LineLevel = line.LineLevel;

        Code = line.Code;
        Designation = line.Designation;
        Quantity = line.Quantity;
        VATRate = line.VATRate;
        Unity = line.Unity;
        UnitPrice = line.UnitPriceForced ?? line.UnitPriceCalculated;
        DiscountValueHT = line.DiscountValueHT;

        QuotationLineId = line.Id;

        HasSubTotal = line.HasSubTotal;
        NbLineBreakBefore = line.NbLineBreakBefore;
        NbLineBreakAfter = line.NbLineBreakAfter;

        // Each pricing setter above already refreshes when its value changes; this final call
        // computes the totals once more from the complete set of values, including when no setter
        // saw a change.
        this.RefreshLineCalculs();
    }

    /// <summary>
    /// Copies the line's article, layout and pricing fields into a new line; Id, InvoiceId,
    /// QuotationLineId, NomenclatureId and IsIncludedInTotal are not set by the initializer, and
    /// the pricing setters recompute the totals on the copy.
    /// </summary>
    public BInvoiceLineToEdit ToAvoirLine()
    {
        return new BInvoiceLineToEdit()
        {
            ArticleId = this.ArticleId,
            LineIndex = this.LineIndex,
            LineLevel = this.LineLevel,

            Code = this.Code,
            Designation = this.Designation,
            Quantity = this.Quantity,
            VATRate = this.VATRate,
            Unity = this.Unity,
            UnitPrice = this.UnitPrice,
            DiscountValueHT = this.DiscountValueHT,

            HasSubTotal = this.HasSubTotal,
            NbLineBreakBefore = this.NbLineBreakBefore,
            _nbLineBreakAfter = this.NbLineBreakAfter
        };
    }
    #endregion
}
