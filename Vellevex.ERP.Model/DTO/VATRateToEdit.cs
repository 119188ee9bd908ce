/*
 * Editable VAT rate: an optional Rate value, active and default flags, and an accounting code.
 */
namespace Vellevex.ERP.Model.DTO;

public class VATRateToEdit
{
    public int? Id { get; set; }
    public decimal? Rate { get; set; }
    public bool IsActive { get; set; }
    public bool IsDefault { get; set; }
    public string? AccountingCode { get; set; }
}
