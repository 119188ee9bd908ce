/*
 * Describes one quotation line as printed. Derived flags classify the line, and a conversion
 * produces the line shape used for document total calculations.
 */
using Vellevex.ERP.Model.Tools;

namespace Vellevex.ERP.Model.DTO;

public class QuotationLineToPrint
{
    public int? Id { get; set; }
    public int? QuotationId { get; set; }
    public int? ArticleId { get; set; }
    public short? LineLevel { get; set; }
    public string? LineLevelText { get; set; }
    public string? Code { get; set; }
    public string? Designation { get; set; }
    /// <summary>
    /// Returns the first line of a multi-line designation, split on the platform newline, or null
    /// when the designation is null or empty.
    /// </summary>
    public string? DesignationForSubTotal => !String.IsNullOrEmpty(Designation) ? Designation.Split(Environment.NewLine)[0] : null;
    public decimal? Quantity { get; set; }
    public VATRateToList? VATRate { get; set; }
    public string? Unity { get; set; }
    public decimal? UnitPrice { get; set; }
    public decimal? DiscountValueHT { get; set; }
    public decimal? TotalHT { get; set; }
    public decimal? TotalVAT { get; set; }
    public decimal? TotalTTC { get; set; }
    public short LineIndex { get; set; }
    public bool IsOptional { get; set; }
    public bool IsOptionalSelected { get; set; }
    public bool HasSubTotal { get; set; }
    public int? NbLineBreakBefore { get; set; }
    public int? NbLineBreakAfter { get; set; }
    public bool IsIncludedInTotal { get; set; }
    public bool IsIncludedInOption { get; set; }
    public bool IsSubTotal { get; set; }

    /// <summary>
    /// A line that is not a subtotal, total or empty row is exactly one of three kinds. It is a
    /// subtotal title if HasSubTotal is set, otherwise a standard title if both Quantity and
    /// UnitPrice are null, otherwise standard. Subtotal, total and empty rows are none of the
    /// three.
    /// </summary>
    public bool IsSubTotalTitle => !IsSubTotal && !IsTotal && !IsEmpty && (HasSubTotal);
    public bool IsTotal { get; set; }
    public bool IsStandardTitle => !IsSubTotal && !IsTotal && !IsEmpty && !IsSubTotalTitle && (Quantity == null && UnitPrice == null);
    public bool IsStandard => !IsSubTotal && !IsTotal && !IsSubTotalTitle && !IsStandardTitle && !IsEmpty;
    public bool IsEmpty { get; set; }


    /// <summary>
    /// TotalHTBeforeDiscount adds the discount back: TotalHT 90 with DiscountValueHT 10 gives 100.
    /// A null discount counts as 0, and a null TotalHT gives null.
    /// </summary>
    public DocumentLineForCalculs ToDocumentLineForCalculs()
    {
        return new DocumentLineForCalculs
        {
            TotalHTBeforeDiscount = TotalHT != null ? TotalHT + (DiscountValueHT ?? 0) : null,
            DiscountValueHT = DiscountValueHT,
            TotalHT = TotalHT,
            TotalTVA = TotalVAT,
            TotalTTC = TotalTTC,
            VATRate = VATRate?.Rate,
            IsOptional = IsOptional,
            IsOptionalSelected = IsOptionalSelected,
            IsIncludedInTotal = IsIncludedInTotal,
            IsIncludedInOption = IsIncludedInOption
        };
    }
}
