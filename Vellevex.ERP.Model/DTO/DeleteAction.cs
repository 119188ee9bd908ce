/*
 * Pairs two delete outcome flags, deleted and deactivated, both false unless given to the
 * constructor.
 */
namespace Vellevex.ERP.Model.DTO
{
	public class DeleteAction
	{
		public bool IsDeleted { get; set; }
		public bool IsDeactivated { get; set; }

		public DeleteAction(bool isDeleted = false, bool isDeactivated = false)
		{
			this.IsDeleted = isDeleted;
			this.IsDeactivated = isDeactivated;
		}
	}
}
