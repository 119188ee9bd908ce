/*
 * Delete response for a manifestation type; the DeleteAction passed in sets the deleted and
 * deactivated flags.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Document
{
    public class ManifestationTypeDeleteResponse : BaseDeleteResponse
    {
        public ManifestationTypeDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
        {
        }
    }
}
