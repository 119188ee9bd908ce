/*
 * Edit model for one regulation entry with optional links to two invoice ids, a quotation and a
 * RIB. Amount and DateRef are non-nullable, so they default to zero and DateTime.MinValue when not
 * set.
 */
namespace Vellevex.ERP.Model.DTO;

public class RegulationToEdit
{
    public int? Id { get; set; }
    public int? InvoiceId { get; set; }
    public int? InvoiceIdForRegulation { get; set; }
    
    public int? QuotationId { get; set; }
    public int? RibId { get; set; }
    public DateTime DateRef { get; set; }
    public bool IsAutomatic { get; set; }
    public decimal Amount { get; set; }
    public string? Reference { get; set; }
    public string? Comment { get; set; }
}
