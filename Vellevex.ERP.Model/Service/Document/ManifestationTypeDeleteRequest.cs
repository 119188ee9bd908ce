/*
 * Delete request for a manifestation type, identified by ItemIdToDelete.
 */
using Vellevex.ERP.Model.Service.Base;


namespace Vellevex.ERP.Model.Service.Document
{
	public class ManifestationTypeDeleteRequest : BaseDeleteRequest
	{
	}
}
