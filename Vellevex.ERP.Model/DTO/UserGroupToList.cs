namespace Vellevex.ERP.Model.DTO;

/// <summary>
/// Classe de chargement de la liste des groupes personnalités utilisateurs
/// </summary>
public class UserGroupToList : ObjectWithId
{
    /// <summary>
    /// Libellé du groupe
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// Description du groupe
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// Droits autorisés du groupe
    /// </summary>
    public string? Rights { get; set; }

    /// <summary>
    /// Nombre de personnes appartenant au groupe
    /// </summary>
    public int UsersCount { get; set; }
}
