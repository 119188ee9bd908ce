namespace Vellevex.ERP.Model.DTO;

/// <summary>
/// Classe de chargement de la liste des profiles
/// </summary>
public class StaffProfileToList : ObjectWithId
{
    /// <summary>
    /// Libellé des People
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// Indique si le People est actif
    /// </summary>
    public bool IsActive { get; set; } = false;

    /// <summary>
    /// Indique si le People a droit au ticket repas
    /// </summary>
    public bool HasLunchPrime { get; set; } = false;

    /// <summary>
    /// Equality rests on Id alone, so profiles with the same Id but different names or flags
    /// compare equal. The hash matches this.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return obj is StaffProfileToList profile && Id == profile.Id;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(Id);
    }

    /// <summary>
    /// Routes through Equals, so == also compares by Id, and two nulls are equal.
    /// </summary>
    public static bool operator ==(StaffProfileToList? left, StaffProfileToList? right) => EqualityComparer<StaffProfileToList>.Default.Equals(left, right);
    public static bool operator !=(StaffProfileToList? left, StaffProfileToList? right) => !(left == right);
}
