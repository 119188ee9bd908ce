using Fenvanex.Framework.Net.Core.Attributes;
using Fenvanex.Framework.Net.Tools.Reports;
using Vellevex.ERP.Model;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.Service.Base
{
    public abstract class BaseReportRequest
    {
    }
}
