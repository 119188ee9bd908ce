namespace Vellevex.ERP.Model.DTO;

/// <summary>
/// Classe pour visu du prix de revient horaire du profile d'un personnel
/// </summary>
public class StaffProfileCostToList : ObjectWithId
{
    public int? StaffProfileId { get; set; }
    public string StaffProfileName { get; set; }
    /// <summary>
    /// Prix de revient horaire du profile
    /// </summary>
    public decimal? HourCost { get; set; }
    /// <summary>
    /// Date de début de l'application du prix
    /// </summary>
    public DateTime? StartDate { get; set; }

    public string HourCostDisplay
    {
        // Uses the current culture's currency format. A null cost yields just "/h".
        get { return $"{HourCost:c}/h"; }
    }

    public override string ToString() => $"{HourCostDisplay} à partir du {StartDate:d}";
}
