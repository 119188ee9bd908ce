namespace Vellevex.ERP.Model.DTO;

/// <summary>
/// Classe de chargement de la liste des taux de TVA
/// </summary>
public class VATRateToList : ObjectWithId
{
    /// <summary>
    /// Label used only when Rate is null. Only the string constructor sets it.
    /// </summary>
    private readonly string? designation;

    private int? _id;
    public new int? Id
    {
        get => _id;
        set
        {
            _id = value;
            base.Id = value ?? 0;
        }
    }

    /// <summary>
    /// Taux de TVA
    /// </summary>
    public decimal? Rate { get; set; }

    /// <summary>
    /// Indique si le taux de TVA est actif
    /// </summary>
    public bool IsActive { get; set; } = false;

    /// <summary>
    /// Indique si le taux de TVA est le taux par défault
    /// </summary>
    public bool IsDefault { get; set; } = false;

    /// <summary>
    /// Code comptable du taux de TVA
    /// </summary>
    public string? AccountingCode { get; set; }

    /// <summary>
    /// Rate formats as a percentage in the current culture. Under fr-FR a stored 0.2 shows as
    /// "20,00 %".
    /// </summary>
    public string Designation => Rate?.ToString("P") ?? designation ?? string.Empty;

    /// <summary>
    /// Equality uses Id alone, so two entries with a null Id are equal. GetHashCode uses the same
    /// key.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return obj is VATRateToList other &&
               Id == other.Id;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(Id);
    }

    public VATRateToList()
	{
        this.designation = null;
    }

    public VATRateToList(string display)
	{
		this.designation = display;
	}
}
