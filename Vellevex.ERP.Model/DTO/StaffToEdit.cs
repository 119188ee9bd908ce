/*
 * Editable staff member with a profile, contact details and an availability window; IsActive is
 * computed from that window rather than stored.
 */
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.Model.DTO;

public class StaffToEdit
{
    public int? Id { get; set; }
    public StaffProfileToList? StaffProfile { get; set; }
    /// <summary>
    /// Read-only. With no AvailableTo the member is always active. With only AvailableTo, today
    /// must be strictly before it, so an AvailableTo at midnight today gives false. With both dates
    /// set, DateTime.Today.IsInRange decides.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (!(AvailableTo is null))
            {
                if (AvailableFrom is null)
                    return DateTime.Today.Date < AvailableTo.Value;
                
                return DateTime.Today.IsInRange(AvailableFrom.Value, AvailableTo.Value);
            }

            return true;
        }
    }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Tel { get; set; }
    public string? Email { get; set; }
    public DateTime? AvailableFrom { get; set; }
    public DateTime? AvailableTo { get; set; }
}
