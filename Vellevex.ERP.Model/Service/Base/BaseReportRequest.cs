/*
 * Empty abstract base that report requests derive from.
 */
using Vellevex.ERP.Model;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.Service.Base
{
    public abstract class BaseReportRequest
    {
    }
}
