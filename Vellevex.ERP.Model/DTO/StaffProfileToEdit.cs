/*
 * Editable staff profile: a name, an active flag and a HasLunchPrime flag.
 */
namespace Vellevex.ERP.Model.DTO;

public class StaffProfileToEdit
{
    public int? Id { get; set; }
    public string? Name { get; set; }
    public bool IsActive { get; set; }
    public bool HasLunchPrime { get; set; }
}
