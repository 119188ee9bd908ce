/*
 * Editable user: login, password, session start and end, an active flag, a RefreshToken, and its
 * groups as list views.
 */
using System;
using System.Collections.Generic;

namespace Vellevex.ERP.Model.DTO
{
    public class UserToEdit
    {
        public int? Id { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public DateTime? SessionStart { get; set; }
        public DateTime? SessionEnd { get; set; }
        public bool IsActive { get; set; }
        public RefreshToken RefreshToken { get; set; }
        public IEnumerable<UserGroupToList> UserGroups { get; set; }
    }
}
