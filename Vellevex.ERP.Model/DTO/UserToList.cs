using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

/// <summary>
/// Classe de chargement de la liste des personnalités utilisateurs
/// </summary>
public class UserToList : ObjectWithId
{
    /// <summary>
    /// Prénom de l'utilisateur
    /// </summary>
    public string? FirstName { get; set; }

    /// <summary>
    /// Nom de l'utilisateur
    /// </summary>
    public string? LastName { get; set; }

    /// <summary>
    /// string.Join keeps the separator for null parts, so a missing last name gives "Ann " with a
    /// trailing space.
    /// </summary>
    public string FullName => string.Join(" ", FirstName, LastName);

    /// <summary>
    /// Mail de l'utilisateur
    /// </summary>
    public string? Email { get; set; }

    /// <summary>
    /// Indique si l'utilisateur est actif
    /// </summary>
    public bool? IsActive { get; set; }

    /// <summary>
    /// Type d'utilisateur dans l'application
    /// </summary>
    public UserType UserType { get; set; }
}
