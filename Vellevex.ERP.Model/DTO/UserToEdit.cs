/*
 * Editable user account: name, email, UserType, active flag, UserName and SecurityIdentifier,
 * optional signature image bytes, an optional StaffId and the user's groups. It also carries a
 * NewPassword string and an IsCurrentPasswordFilled flag.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

public class UserToEdit
{
    public int? Id { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Email { get; set; }
    public UserType UserType { get; set; }
    public string? NewPassword { get; set; }
    public bool IsActive { get; set; }
    public bool IsCurrentPasswordFilled { get; set; }
    public string? UserName { get; set; }
    public string? SecurityIdentifier { get; set; }
    public byte[]? SignaturePic { get; set; }
    public int? StaffId { get; set; }
    public IEnumerable<UserGroupToList>? UserGroups { get; set; }
}
