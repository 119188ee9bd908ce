/*
 * Delete response whose only constructor passes the DeleteAction to BaseDeleteResponse.
 */
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.Model.Service.AppFile;

public class GeneralAppFileDeleteResponse : BaseDeleteResponse
{
    public GeneralAppFileDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
    {
    }
}
