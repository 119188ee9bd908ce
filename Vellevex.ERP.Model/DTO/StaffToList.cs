/*
 * Lists staff members with their profile, contact details and an optional availability window, and
 * answers whether a member is available today or over a given period. Equality and the hash code
 * rest only on Id, so two instances with the same Id count as the same member in sets and lookups.
 * StaffToListWithUsage wraps one member with a counter that starts at zero.
 */
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.Model.DTO;

/// <summary>
/// Classe de chargement de la liste des personnels .
/// </summary>
public class StaffToList : ObjectWithId
{
    public int? StaffProfileId { get; set; }
    public string? StaffProfileName { get; set; }

    /// <summary>
    /// Prénom des Staffs
    /// </summary>
    public string? FirstName { get; set; }

    /// <summary>
    /// Nom de famille des Staffs
    /// </summary>
    public string? LastName { get; set; }

    public string FullName => FirstName + " " + LastName;

    /// <summary>
    /// Téléphone des Staffs
    /// </summary>
    public string? Tel { get; set; }

    /// <summary>
    /// Mail des Staffs
    /// </summary>
    public string? Email { get; set; }

    public DateTime? AvailableFrom { get; set; }
    public DateTime? AvailableTo { get; set; }
    /// <summary>
    /// Without AvailableTo the member is active. With only AvailableTo, today must be strictly
    /// before it. With both bounds, IsInRange decides.
    /// </summary>
    public bool IsActiveToday => AvailableTo is not null ? AvailableFrom is not null ? DateTime.Today.IsInRange(AvailableFrom!.Value,  AvailableTo!.Value) : DateTime.Today.Date < AvailableTo!.Value : true; 

    public override bool Equals(object? obj)
    {
        return obj is not null && obj is StaffToList staff && staff is not null && staff.Id == Id;
    }

    public string AvailabilityString
    {
        get
        {
            string val = string.Empty;
            if (AvailableFrom is not null)
                if (AvailableTo is not null)
                    val = $"Entre le {AvailableFrom:d} et le {AvailableTo:d}";
                else
                    val = $"Depuis le {AvailableFrom:d}";
            else if (AvailableTo is not null)
                val += $"Jusqu'au {AvailableTo:d}";
            return val;
        }
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }

    public bool IsAvailableBetween(DateTime begin, DateTime end)
    {
        if (begin > end)
        {
            return false;
        }

        // Clamps the availability window to the requested period, with a missing bound left open,
        // then checks that the overlap is not empty. For example, availability from the 5th to the
        // 20th against a period from the 10th to the 30th gives the 10th to the 20th, so the
        // result is true.
        DateTime availableFrom = AvailableFrom.HasValue
            ? (AvailableFrom.Value > begin ? AvailableFrom.Value : begin)
            : begin;
        DateTime availableTo = AvailableTo.HasValue
            ? (AvailableTo.Value < end ? AvailableTo.Value : end)
            : end;

        return availableFrom <= availableTo;
    }
}

public class StaffToListWithUsage
{
    public StaffToList Staff { get; set; }
    public int AdditionalCount { get; set; }

    public StaffToListWithUsage(StaffToList staff)
    {
        Staff = staff;
        AdditionalCount = 0;
    }
}
