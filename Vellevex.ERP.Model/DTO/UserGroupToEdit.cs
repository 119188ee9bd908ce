/*
 * Editable user group: a name, a description, a Rights string and the users in the group.
 */
namespace Vellevex.ERP.Model.DTO;

public class UserGroupToEdit
{
    public int? Id { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? Rights { get; set; }
    public IEnumerable<UserToList>? Users { get; set; }
}
