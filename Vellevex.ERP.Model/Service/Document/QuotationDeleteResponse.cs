/*
 * Delete response for a quotation; the DeleteAction passed in sets the deleted and deactivated
 * flags.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Document
{
    public class QuotationDeleteResponse : BaseDeleteResponse
    {
        public QuotationDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
        {
        }
    }
}
