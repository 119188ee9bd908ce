/*
 * Extends the common file edit fields with an optional quotation id and Order, the selection,
 * merge, extranet and composition flags, and a QuotationState.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

public class QuotationSpecificAppFileToEdit : AppFileToEdit
{
    public int? QuotationId { get; set; }
    public int? Order { get; set; }
    public bool IsSelected { get; set; }
    public bool IsMerged { get; set; }
    public bool IsAllowedInExtranet { get; set; }
    public bool IsIncludedInComposition { get; set; }
    public QuotationState QuotationState { get; set; }
}
