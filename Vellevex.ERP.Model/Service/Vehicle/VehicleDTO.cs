/*
 * Request and response types for vehicles and their fuel costs, built on the same base types as
 * the other services: get by id for edit, save and search, plus delete and a simulation lookup for
 * fuel costs. The search requests add optional filters on top of BaseSearchRequest. The simulation
 * request asks for the costs of several fuel types at one date and gets a list back.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Vehicle
{
    public class VehicleGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class VehicleGetForEditResponse : BaseGetByIdResponse<VehicleToEdit>
    {
    }

    public class VehicleSaveRequest : BaseSaveRequest<VehicleToEdit>
    {
    }

    public class VehicleSaveResponse : BaseSaveResponse
    {
    }

    public class VehicleSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// Nullable, so null can be told apart from false and a caller can leave this filter out.
        /// </summary>
        public bool? IsActive { get; set; }
        public Int32[] VehiclesIds { get; set; }
    }

    public class VehicleSearchResponse : BaseSearchResponse<VehicleToList>
    {
    }

    public class FuelCostDeleteRequest : BaseDeleteRequest
    {
    }

    public class FuelCostDeleteResponse : BaseDeleteResponse
    {
        public FuelCostDeleteResponse(DeleteAction deleteAction)
            : base(deleteAction)
        {
        }
    }

    public class FuelCostGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class FuelCostGetForEditResponse : BaseGetByIdResponse<FuelCostToEdit>
    {
    }

    public class FuelCostSaveRequest : BaseSaveRequest<FuelCostToEdit>
    {
    }

    public class FuelCostSaveResponse : BaseSaveResponse
    {
    }

    public class FuelCostSearchRequest : BaseSearchRequest
    {
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Nullable because a plain FuelType defaults to 0, which is Diesel. Without the nullable
        /// type a search could not express that no fuel filter is set.
        /// </summary>
        public FuelType? FuelType { get; set; }
    }

    public class FuelCostSearchResponse : BaseSearchResponse<FuelCostToList>
    {
    }

    public class FuelCostsForSimulationRequest
    {
        public DateTime CostDate { get; set; }
        public List<FuelType> FuelTypes { get; set; }
    }

    public class FuelCostsForSimulationResponse
    {
        public List<FuelCostToList> Items { get; set; }
    }
}
