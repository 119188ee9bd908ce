/*
 * Request and response types for the lunch cost service: delete, fetch one record for edit, save,
 * search over a date range, and fetch the cost that applies to a simulation date. Most derive from
 * the shared base request and response types and add only the fields specific to lunch costs.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Staff
{
    public class LunchCostDeleteRequest : BaseDeleteRequest
    {
    }

    public class LunchCostDeleteResponse : BaseDeleteResponse
    {
        public LunchCostDeleteResponse(DeleteAction deleteAction)
            : base(deleteAction)
        {
        }
    }

    public class LunchCostForSimulationRequest
    {
        public DateTime SimulationDate { get; set; }
    }

    public class LunchCostForSimulationResponse
    {
        public LunchCostToList? Result { get; set; }
    }

    public class LunchCostGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class LunchCostGetForEditResponse : BaseGetByIdResponse<LunchCostToEdit>
    {
    }

    public class LunchCostSaveRequest : BaseSaveRequest<LunchCostToEdit>
    {
    }

    public class LunchCostSaveResponse : BaseSaveResponse
    {
    }

    public class LunchCostSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// Both bounds are nullable, so a search can leave either end of the range unset.
        /// </summary>
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    public class LunchCostSearchResponse : BaseSearchResponse<LunchCostToList>
    {
    }
}
