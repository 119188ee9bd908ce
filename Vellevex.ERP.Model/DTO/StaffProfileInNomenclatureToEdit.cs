/*
 * Places a staff profile in a nomenclature with a StaffProfileOrder and two pairs of hour
 * quantities, one plain and one prefixed Prod, each split into assembly and disassembly.
 */
namespace Vellevex.ERP.Model.DTO;

public class StaffProfileInNomenclatureToEdit
{
    public int? NomenclatureId { get; set; }
    public StaffProfileToList? StaffProfile { get; set; }
    public decimal? QuantityAssemblyHours { get; set; }
    public decimal? QuantityDisassemblyHours { get; set; }
    public decimal? ProdQuantityAssemblyHours { get; set; }
    public decimal? ProdQuantityDisassemblyHours { get; set; }
    public int? StaffProfileOrder { get; set; }
}
