/*
 * Delete response for an export; the DeleteAction passed in sets the deleted and deactivated
 * flags.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Document
{
    public class ExportDeleteResponse : BaseDeleteResponse
    {
        public ExportDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
        {
        }
    }
}
