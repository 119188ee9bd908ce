/*
 * Request and response shapes for margin rates: delete, load for editing, save, search by an
 * optional date range, and fetching the single rate for a simulation date.
 */
using Fenvanex.Framework.Net.Core.Extensions;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Settings
{
    public class MarginRateDeleteRequest : BaseDeleteRequest
    {
    }

    public class MarginRateDeleteResponse : BaseDeleteResponse
    {
        public MarginRateDeleteResponse(DeleteAction deleteAction) 
            : base(deleteAction)
        {
        }
    }

    public class MarginRateForSimulationRequest
    {
        /// <summary>
        /// A single date is sent here, not a range.
        /// </summary>
        public DateTime SimulationDate { get; set; }
    }

    public class MarginRateForSimulationResponse
    {
        /// <summary>
        /// Nullable, so a response can carry no rate.
        /// </summary>
        public MarginRateToList? Result { get; set; }
    }

    public class MarginRateGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class MarginRateGetForEditResponse : BaseGetByIdResponse<MarginRateToEdit>
    {
    }

    public class MarginRateSaveRequest : BaseSaveRequest<MarginRateToEdit>
    {
    }

    public class MarginRateSaveResponse : BaseSaveResponse
    {
    }

    public class MarginRateSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// Both bounds are nullable, so either or both may be left unset.
        /// </summary>
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    public class MarginRateSearchResponse : BaseSearchResponse<MarginRateToList>
    {
    }
}
