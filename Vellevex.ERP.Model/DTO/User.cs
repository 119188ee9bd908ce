/*
 * Extends the in-app user with login name, password, security identifier and an active flag.
 */
namespace Vellevex.ERP.Model.DTO
{
	public class User : UserInApp
    {
		public string SecurityIdentifier { get; set; }

		public string UserName { get; set; }

		public string Password { get; set; }

		public bool IsActive { get; set; }
    }
}
