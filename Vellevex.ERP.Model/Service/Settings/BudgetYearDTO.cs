/*
 * Request and response shapes for loading and saving a budget year, each derived from the shared
 * base types with BudgetYearToEdit as the model.
 */
using Fenvanex.Framework.Net.Core.Extensions;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Settings
{
    public class BudgetYearGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class BudgetYearGetForEditResponse : BaseGetByIdResponse<BudgetYearToEdit>
    {

    }

    public class BudgetYearSaveRequest : BaseSaveRequest<BudgetYearToEdit>
    {
    }

    public class BudgetYearSaveResponse : BaseSaveResponse
    {
    }
}
