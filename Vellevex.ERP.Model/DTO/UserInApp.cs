/*
 * Carries a user's identity, staff and profile ids, name, email and a rights string as used within
 * the application.
 */
using Fenvanex.Framework.Net.Core.Extensions;

namespace Vellevex.ERP.Model.DTO
{
	public class UserInApp
	{
		public int? Id { get; set; }
		public int? StaffId { get; set; }
		public int? StaffProfileId { get; set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }

		public string Email { get; set; }

		public string Rights { get; set; }
	}
}
