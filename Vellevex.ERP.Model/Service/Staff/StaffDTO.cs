/*
 * Request and response shapes for staff, staff profiles and staff profile costs: delete, load for
 * editing, save and search for each. A separate pair fetches the costs of several profiles on one
 * date for a simulation. Every shape except the simulation pair derives from the shared base
 * request and response types. Search filters are nullable, so a caller can set any subset of them.
 */
using Fenvanex.Framework.Net.Core.Extensions;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Staff
{
    public class StaffDeleteRequest : BaseDeleteRequest
    {
    }

    public class StaffDeleteResponse : BaseDeleteResponse
    {
        /// <summary>
        /// Passes the delete outcome to the base response constructor and keeps no state of its
        /// own.
        /// </summary>
        public StaffDeleteResponse(DeleteAction deleteAction) 
            : base(deleteAction)
        {
        }
    }

    public class StaffGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class StaffGetForEditResponse : BaseGetByIdResponse<StaffToEdit>
    {

    }

    public class StaffProfileCostDeleteRequest : BaseDeleteRequest
    {
    }

    public class StaffProfileCostDeleteResponse : BaseDeleteResponse
    {
        public StaffProfileCostDeleteResponse(DeleteAction deleteAction)
            : base(deleteAction)
        {
        }
    }

    public class StaffProfileCostGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class StaffProfileCostGetForEditResponse : BaseGetByIdResponse<StaffProfileCostToEdit>
    {
    }

    public class StaffProfileCostSaveRequest : BaseSaveRequest<StaffProfileCostToEdit>
    {
    }

    public class StaffProfileCostSaveResponse : BaseSaveResponse
    {
    }

    public class StaffProfileCostSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// The date bounds and the profile id are nullable, so each can be left unset.
        /// </summary>
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        public Int32? StaffProfileId { get; set; }
    }

    public class StaffProfileCostSearchResponse : BaseSearchResponse<StaffProfileCostToList>
    {
    }

    public class StaffProfileCostsForSimulationRequest
    {
        /// <summary>
        /// Non-nullable, so when not set it holds DateTime.MinValue.
        /// </summary>
        public DateTime CostDate { get; set; }
        /// <summary>
        /// Starts as an empty list, so it is not null unless a caller assigns null.
        /// </summary>
        public List<Int32> StaffProfileIds { get; set; }
            = new List<int>();
    }

    public class StaffProfileCostsForSimulationResponse
    {
        /// <summary>
        /// This list has no initializer and is null until assigned.
        /// </summary>
        public List<StaffProfileCostToList> Items { get; set; }
    }

    public class StaffProfileGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class StaffProfileGetForEditResponse : BaseGetByIdResponse<StaffProfileToEdit>
    {
    }

    public class StaffProfileSaveRequest : BaseSaveRequest<StaffProfileToEdit>
    {
    }

    public class StaffProfileSaveResponse : BaseSaveResponse
    {
    }

    public class StaffProfileSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// Both filters are nullable, so a search can leave either one unset.
        /// </summary>
        public Boolean? IsActive { get; set; }
        public Int32[]? StaffProfilesIds { get; set; }
    }

    public class StaffProfileSearchResponse : BaseSearchResponse<StaffProfileToList>
    {
    }

    public class StaffSaveRequest : BaseSaveRequest<StaffToEdit>
    {
    }

    public class StaffSaveResponse : BaseSaveResponse
    {
    }

    public class StaffSearchRequest : BaseSearchRequest
    {
        public Boolean? IsActive { get; set; }
        public Int32[]? StaffIds { get; set; }
        /// <summary>
        /// A nullable array, so a search can send any number of profile ids or none.
        /// </summary>
        public Int32[]? StaffProfileIds { get; set; }
        /// <summary>
        /// A nullable date, set independently of the IsActive flag.
        /// </summary>
        public DateTime? IsActiveReferenceDate { get; set; }
        /// <summary>
        /// The bounds of the availability window are nullable and set independently, so the window
        /// can be open at either end.
        /// </summary>
        public DateTime? AvailabilityStartDate { get; set; }
        public DateTime? AvailabilityEndDate { get; set; }
    }

    public class StaffSearchResponse : BaseSearchResponse<StaffToList>
    {
    }
}
