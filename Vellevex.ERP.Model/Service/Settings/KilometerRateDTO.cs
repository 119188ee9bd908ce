/*
 * Request and response shapes for kilometer rates: delete, load for editing, save, search by an
 * optional date range, and fetching the single rate that applies on a simulation date.
 */
using Fenvanex.Framework.Net.Core.Extensions;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Settings
{
    public class KilometerRateDeleteRequest : BaseDeleteRequest
    {
    }

    public class KilometerRateDeleteResponse : BaseDeleteResponse
    {
        public KilometerRateDeleteResponse(DeleteAction deleteAction) 
            : base(deleteAction)
        {
        }
    }

    public class KilometerRateForSimulationRequest
    {
        /// <summary>
        /// A single date is sent here, not a range.
        /// </summary>
        public DateTime SimulationDate { get; set; }
    }

    public class KilometerRateForSimulationResponse
    {
        /// <summary>
        /// Nullable, so a response can carry no rate.
        /// </summary>
        public KilometerRateToList? Result { get; set; }
    }

    public class KilometerRateGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class KilometerRateGetForEditResponse : BaseGetByIdResponse<KilometerRateToEdit>
    {

    }

    public class KilometerRateSaveRequest : BaseSaveRequest<KilometerRateToEdit>
    {
    }

    public class KilometerRateSaveResponse : BaseSaveResponse
    {
    }

    public class KilometerRateSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// Both bounds are nullable, so either or both may be left unset.
        /// </summary>
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    public class KilometerRateSearchResponse : BaseSearchResponse<KilometerRateToList>
    {
    }
}
