/*
 * Gives the UI access to the vehicle and fuel cost operations of the data service. Search methods
 * copy their filters into a request object, and get-for-edit methods map the service DTO to a UI
 * edit model. Save methods map the edit model back to a DTO. Changing a vehicle's active state is
 * a read-modify-save built on VehicleGetForEditAsync and the same save call as VehicleSaveAsync.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Vehicle;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Shared.Managers;

public partial class ServiceManager
{
    /// <summary>
    /// All filters are optional. A null isActive or vehiclesIds is passed through unchanged, and a
    /// null pagination leaves the paging and sort fields null.
    /// </summary>
    public async Task<VehicleSearchResponse> VehicleSearchAsync(string? textFilter, bool? isActive = null, int[] vehiclesIds = null, PaginationRequest pagination = null)
    {
        var request = new VehicleSearchRequest
        {
            TextFilter = textFilter,
            IsActive = isActive,
            VehiclesIds = vehiclesIds,
            PageNumber = pagination?.PageNumber,
            PageSize = pagination?.PageSize,
            SortColumn = pagination?.SortColumn,
            SortDirection = pagination?.SortDirection
        };
        return await _dataService.VehiclesSearchAsync(request);
    }
    public async Task<BVehicleToEdit> VehicleGetForEditAsync(int? vehicleId)
    {
        var itemByIdResponse = await _dataService.VehicleGetForEditAsync(new VehicleGetForEditRequest() { Id = vehicleId });
        // A null response from the service gives null, so callers can tell a missing vehicle apart
        // from a mapped one.
        if (itemByIdResponse != null)
            return _mapper.Map<BVehicleToEdit>(itemByIdResponse.ItemToEdit);
        return null;
    }
    public async Task<VehicleSaveResponse> VehicleSaveAsync(BVehicleToEdit itemToEdit)
    {
        var dtoItem = _mapper.Map<VehicleToEdit>(itemToEdit);
        return await _dataService.VehicleSaveAsync(new VehicleSaveRequest() { ItemToSave = dtoItem });
    }
    /// <summary>
    /// Saves only when the vehicle exists and its flag actually changes. For example, asking to
    /// deactivate a vehicle that is already inactive returns null, and so does an unknown id, with
    /// no save call in either case.
    /// </summary>
    public async Task<VehicleSaveResponse> VehicleSetActiveStateAsync(int vehicleId, bool isActive) 
    {
        // The whole record is reloaded first so that the save sends its current fields, not just
        // the flag.
        var vehicle = await VehicleGetForEditAsync(vehicleId);
        if (vehicle != null && vehicle.IsActive != isActive)
        {
            vehicle.IsActive = isActive;
            var dtoItem = _mapper.Map<VehicleToEdit>(vehicle);
            return await _dataService.VehicleSaveAsync(new VehicleSaveRequest() { ItemToSave = dtoItem });
        }
        else 
        {
            return null;
        }
    }

    /// <summary>
    /// No pagination is sent here. Null dates or a null fuel type leave that filter unset in the
    /// request.
    /// </summary>
    public async Task<FuelCostSearchResponse> FuelCostSearchAsync(DateTime? beginDate, DateTime? endDate, FuelType? fuelType)
    {
        var request = new FuelCostSearchRequest
        {
            BeginDate = beginDate,
            EndDate = endDate,
            FuelType = fuelType,
        };
        return await _dataService.FuelCostsSearchAsync(request);
    }
    public async Task<BFuelCostToEdit> FuelCostGetForEditAsync(int? fuelCostId)
    {
        var itemByIdResponse = await _dataService.FuelCostGetForEditAsync(new FuelCostGetForEditRequest() { Id = fuelCostId });
        if (itemByIdResponse != null)
            return _mapper.Map<BFuelCostToEdit>(itemByIdResponse.ItemToEdit);
        return null;
    }
    public async Task<FuelCostSaveResponse> FuelCostSaveAsync(BFuelCostToEdit itemToEdit)
    {
        var dtoItem = _mapper.Map<FuelCostToEdit>(itemToEdit);
        return await _dataService.FuelCostSaveAsync(new FuelCostSaveRequest() { ItemToSave = dtoItem });
    }

    public async Task<FuelCostDeleteResponse> FuelCostDeleteAsync(int itemIdToDelete) =>
        await _dataService.FuelCostDeleteAsync(new FuelCostDeleteRequest() { ItemIdToDelete = itemIdToDelete });

    /// <summary>
    /// Returns only the item list from the response, or null when the service gives no response.
    /// </summary>
    public async Task<List<FuelCostToList>> FuelCostsForSimulationAsync(DateTime costDate, List<FuelType> fuelTypes)
    {
        var serviceResponse = await _dataService.FuelCostsForSimulationAsync(new FuelCostsForSimulationRequest() { CostDate = costDate, FuelTypes = fuelTypes });
        return serviceResponse?.Items;
    }
}
