/*
 * Editable bank details: a Name; the separate Banque, Code, Guichet, Compte and Cle parts; IBAN
 * and BicSwift; and IsDefault and IsActive flags. Every text field is optional.
 */
namespace Vellevex.ERP.Model.DTO;

public class RIBToEdit
{
    public int? Id { get; set; }
    public string? Name { get; set; }
    public string? Banque { get; set; }
    public string? Code { get; set; }
    public string? Guichet { get; set; }
    public string? Compte { get; set; }
    public string? Cle { get; set; }
    public bool IsDefault { get; set; }
    public bool IsActive { get; set; }
    public string? IBAN { get; set; }
    public string? BicSwift { get; set; }
}
