/*
 * One hourly cost for a staff profile, linked to the profile by id and name, with a StartDate.
 */
namespace Vellevex.ERP.Model.DTO;

public class StaffProfileCostToEdit
{
    public int? Id { get; set; }
    public int? StaffProfileId { get; set; }
    public string? StaffProfileName { get; set; }
    public decimal? HourCost { get; set; }
    public DateTime? StartDate { get; set; }
}
