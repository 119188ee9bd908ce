/*
 * Holds one invoice line as sent to print, with computed flags that sort it into total, subtotal,
 * subtotal title, standard title, standard or empty line. The flags are derived from IsSubTotal,
 * IsTotal, IsEmpty, HasSubTotal and whether Quantity and UnitPrice are set. The line can also be
 * turned into a DocumentLineForCalculs for totals computation.
 */
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.Model.DTO;


/// <summary>
/// Modèle de classe pour l'envoie des informations à patato pour l'impression des factures clients
/// </summary>
public class InvoiceLineToPrint
{
    public int? Id { get; set; }
    public int? InvoiceId { get; set; }
    public int? ArticleId { get; set; }
    public short? LineLevel { get; set; }
    public string? LineLevelText { get; set; }
    public string? Code { get; set; }
    public string? Designation { get; set; }
    public string? DesignationForSubTotal
    {
        get 
        {
            // Keeps only the first line of the designation, split on Environment.NewLine, so a
            // multi-line designation shows just its heading; a null or empty designation gives
            // null.
            if (!string.IsNullOrEmpty(Designation))
                return Designation.Split(Environment.NewLine)[0];
            return null;
        }
    }
    public decimal? Quantity { get; set; }
    public VATRateToList? VATRate { get; set; }
    public string? Unity { get; set; }
    public decimal? UnitPrice { get; set; }
    public decimal? DiscountValueHT { get; set; }
    public decimal? TotalHT { get; set; }
    public decimal? TotalVAT { get; set; }
    public decimal? TotalTTC { get; set; }
    public short LineIndex { get; set; }
    public bool HasSubTotal { get; set; }
    public int? NbLineBreakBefore { get; set; }
    public int? NbLineBreakAfter { get; set; }
    public bool IsIncludedInTotal { get; set; }
    public bool IsSubTotal { get; set; }
    public bool IsSubTotalTitle => !IsSubTotal && !IsTotal && !IsEmpty && HasSubTotal;
    public bool IsTotal { get; set; }
    /// <summary>
    /// A line with neither quantity nor unit price that is not empty, a total, a subtotal or a
    /// subtotal title counts as a title.
    /// </summary>
    public bool IsStandardTitle => !IsSubTotal && !IsTotal && !IsEmpty && !IsSubTotalTitle && !Quantity.HasValue && !UnitPrice.HasValue;
    /// <summary>
    /// Standard is what remains: any non-empty line that is not a total, a subtotal or either kind
    /// of title.
    /// </summary>
    public bool IsStandard => !IsSubTotal && !IsTotal && !IsSubTotalTitle && !IsStandardTitle && !IsEmpty;
    public bool IsEmpty { get; set; }

    /// <summary>
    /// Print lines are never optional here. The pre-discount total is rebuilt by adding the
    /// discount back, so TotalHT 90 with discount 10 gives 100, and it stays null when TotalHT is
    /// null.
    /// </summary>
    public DocumentLineForCalculs ToDocumentLineForCalculs() => new DocumentLineForCalculs()
    {
        IsOptional = false,
        IsOptionalSelected = false,
        IsIncludedInTotal = this.IsIncludedInTotal,
        IsIncludedInOption = false,
        TotalHTBeforeDiscount = this.TotalHT is not null ? this.TotalHT + (this.DiscountValueHT ?? 0) : null,
        DiscountValueHT = this.DiscountValueHT,
        TotalHT = this.TotalHT,
        TotalTVA = this.TotalVAT,
        TotalTTC = this.TotalTTC,
        VATRate = this.VATRate?.Rate
    };
}
