/*
 * Acts as a thin client-side layer over `_dataService` for settings and staff reference data. Each
 * method builds a service request from its arguments, awaits the matching data-service call, and
 * converts between the UI's B-prefixed edit models and the service's edit models through
 * `_mapper`. Reads map the service's ItemToEdit into the B model and give null when no response
 * comes back. Saves map the other way and return the service response untouched. Deletes only wrap
 * an id. Nothing is stored between calls; every method goes through the shared `_dataService` and
 * `_mapper`.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Settings;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.Model.Service.Staff;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Services;

namespace Vellevex.ERP.UI.Shared.Managers
{
    public partial class ServiceManager
    {
        #region RIB
        /// <summary>
        /// Three-argument form for callers that never filter by id. It passes four arguments, so
        /// the call binds to the overload below rather than to itself, with a null id list. Its
        /// displayActive argument ends up in the request's IsActive.
        /// </summary>
        public Task<RIBsSearchResponse> RIBsSearchAsync(string? textFilter, bool? displayActive, PaginationRequest? pagination)
            => RIBsSearchAsync(textFilter, displayActive, null, pagination);

        /// <summary>
        /// Every parameter is optional, so RIBsSearchAsync() with no arguments binds here and sends
        /// a request whose filters and paging values are all null. A positional call with a string,
        /// a bool? and a PaginationRequest binds to the three-parameter form above instead, because
        /// a PaginationRequest cannot convert to int[].
        /// </summary>
        public async Task<RIBsSearchResponse> RIBsSearchAsync(string? textFilter = null, bool? isActive = null, int[]? ribsIds = null, PaginationRequest? pagination = null)
        {
            // The braces that follow form a plain statement block, not an object initializer. The
            // assignments run one after another on the request that already exists, and the
            // trailing semicolon is an empty statement.
            var request = new RIBsSearchRequest();
            {
                request.TextFilter = textFilter;
                request.IsActive = isActive;
                request.RIBsIds = ribsIds;
                // A null pagination sets all four paging fields to null through the ?. operator,
                // so callers need not build an empty PaginationRequest. For example, PageNumber 2
                // and PageSize 20 are copied as given, along with the sort column and direction.
                request.PageNumber = pagination?.PageNumber;
                request.PageSize = pagination?.PageSize;
                request.SortColumn = pagination?.SortColumn;
                request.SortDirection = pagination?.SortDirection;
            };

            return await _dataService.RIBsSearchAsync(request);
        }

        /// <summary>
        /// A null ribId is sent as it is. Only the response is checked below, so a response with a
        /// null ItemToEdit still goes to the mapper.
        /// </summary>
        public async Task<BRIBToEdit?> RIBGetForEditAsync(int? ribId)
        {
            var response = await _dataService.RIBGetForEditAsync(new RIBGetForEditRequest { Id = ribId });

            if (response != null)
                return _mapper.Map<BRIBToEdit>(response.ItemToEdit);

            return null;
        }

        /// <summary>
        /// Maps the UI model to the service's RIBToEdit before wrapping it. The save response is
        /// not mapped, so the caller reads its result fields directly.
        /// </summary>
        public async Task<RIBSaveResponse> RIBSaveAsync(BRIBToEdit itemToEdit)
        {
            var RIBToEdit = _mapper.Map<RIBToEdit>(itemToEdit);
            return await _dataService.RIBSaveAsync(new RIBSaveRequest { ItemToSave = RIBToEdit });
        }

        /// <summary>
        /// The target-typed new() takes its type from the parameter of _dataService.RIBDeleteAsync.
        /// Only the id is set on the request.
        /// </summary>
        public async Task<RIBDeleteResponse> RIBDeleteAsync(int idToDelete)
            => await _dataService.RIBDeleteAsync(new() 
            { 
                ItemIdToDelete = idToDelete
            });
        #endregion

        #region MarginRate
        /// <summary>
        /// Both bounds are passed through unchanged, null included, and no other request field is
        /// set here.
        /// </summary>
        public async Task<MarginRateSearchResponse> MarginRateSearchAsync(DateTime? beginDate, DateTime? endDate)
            => await _dataService.MarginRatesSearchAsync(new MarginRateSearchRequest { BeginDate = beginDate, EndDate = endDate });

        public async Task<BMarginRateToEdit?> MarginRateGetForEditAsync(int? marginRateId)
        {
            var response = await _dataService.MarginRateGetForEditAsync(new MarginRateGetForEditRequest { Id = marginRateId });

            if (response != null)
                return _mapper.Map<BMarginRateToEdit>(response.ItemToEdit);

            return null;
        }

        public async Task<MarginRateSaveResponse> MarginRateSaveAsync(BMarginRateToEdit itemToEdit)
        {
            var marginRateToEdit = _mapper.Map<MarginRateToEdit>(itemToEdit);
            return await _dataService.MarginRateSaveAsync(new MarginRateSaveRequest { ItemToSave = marginRateToEdit });
        }

        public async Task<MarginRateDeleteResponse> MarginRateDeleteAsync(int itemIdToDelete)
            => await _dataService.MarginRateDeleteAsync(new()
            {
                ItemIdToDelete = itemIdToDelete
            });

        /// <summary>
        /// Unlike the GetForEdit methods, nothing is mapped here. The service's MarginRateToList is
        /// returned as it is, and a null response gives null.
        /// </summary>
        public async Task<MarginRateToList?> MarginRateForSimulationAsync(DateTime simulationDate)
        {
            var response = await _dataService.MarginRateForSimulationAsync(new MarginRateForSimulationRequest() { SimulationDate = simulationDate});
            return response?.Result;
        }
        #endregion

        #region KilometerRate
        /// <summary>
        /// Same date-window search as the margin rates, sent to the kilometer-rate endpoint with
        /// both bounds passed through, null included.
        /// </summary>
        public async Task<KilometerRateSearchResponse> KilometerRateSearchAsync(DateTime? beginDate, DateTime? endDate)
            => await _dataService.KilometerRatesSearchAsync(new KilometerRateSearchRequest { BeginDate = beginDate, EndDate = endDate });

        /// <summary>
        /// Follows the shared read path: a service call by id, then ItemToEdit mapped into
        /// BKilometerRateToEdit, or null when no response comes back.
        /// </summary>
        public async Task<BKilometerRateToEdit?> KilometerRateGetForEditAsync(int? kilometerRateId)
        {
            var response = await _dataService.KilometerRateGetForEditAsync(new KilometerRateGetForEditRequest { Id = kilometerRateId });

            if (response != null)
                return _mapper.Map<BKilometerRateToEdit>(response.ItemToEdit);

            return null;
        }

        public async Task<KilometerRateSaveResponse> KilometerRateSaveAsync(BKilometerRateToEdit itemToEdit)
        {
            var kilometerRateToEdit = _mapper.Map<KilometerRateToEdit>(itemToEdit);
            return await _dataService.KilometerRateSaveAsync(new KilometerRateSaveRequest { ItemToSave = kilometerRateToEdit });
        }

        public async Task<KilometerRateDeleteResponse> KilometerRateDeleteAsync(int itemIdToDelete)
            => await _dataService.KilometerRateDeleteAsync(new()
            {
                ItemIdToDelete = itemIdToDelete
            });

        /// <summary>
        /// Returns the service's Result for the given date without mapping it, or null when the
        /// response itself is null.
        /// </summary>
        public async Task<KilometerRateToList?> KilometerRateForSimulationAsync(DateTime simulationDate)
        {
            var response = await _dataService.KilometerRateForSimulationAsync(new KilometerRateForSimulationRequest() { SimulationDate = simulationDate });
            return response?.Result;
        }
        #endregion

        #region InvoiceSettings
        /// <summary>
        /// Returns the general BaseSaveResponse rather than a settings-specific type. The mapped
        /// InvoiceSettingsToEdit is the only content of the request.
        /// </summary>
        public async Task<BaseSaveResponse> InvoiceSettingsSaveAsync(BInvoiceSettingsToEdit itemToEdit)
        {
            var invoiceSettingsToEdit = _mapper.Map<InvoiceSettingsToEdit>(itemToEdit);
            return await _dataService.InvoiceSettingsSaveAsync(new InvoiceSettingsSaveRequest { ItemToSave = invoiceSettingsToEdit });
        }

        public async Task<BInvoiceSettingsToEdit?> InvoiceSettingsGetForEditAsync()
        {
            // The empty initializer sends a request with no id or filter set, so what comes back
            // depends only on the service.
            var response = await _dataService.InvoiceSettingsGetForEditAsync(new InvoiceSettingsGetForEditRequest { });

            if (response != null)
                return _mapper.Map<BInvoiceSettingsToEdit>(response.ItemToEdit);

            return null;
        }
        #endregion

        #region BudgetYear
        /// <summary>
        /// The year is sent as the request's Id, so a budget year is looked up by its year number.
        /// A null year goes through as a null Id.
        /// </summary>
        public async Task<BBudgetYearToEdit?> BudgetYearGetForEditAsync(int? year)
        {
            var response = await _dataService.BudgetYearGetForEditAsync(new BudgetYearGetForEditRequest { Id = year });

            if (response != null)
                return _mapper.Map<BBudgetYearToEdit>(response.ItemToEdit);

            return null;
        }
        /// <summary>
        /// Same save path as the other entities: map to BudgetYearToEdit, wrap it, and return the
        /// response unmapped.
        /// </summary>
        public async Task<BudgetYearSaveResponse> BudgetYearSaveAsync(BBudgetYearToEdit itemToEdit)
        {
            var budgetYearToEdit = _mapper.Map<BudgetYearToEdit>(itemToEdit);
            return await _dataService.BudgetYearSaveAsync(new BudgetYearSaveRequest { ItemToSave = budgetYearToEdit });
        }
        #endregion
        
        #region Staff
        /// <summary>
        /// No parameter has a default, so callers must pass all four arguments, null included. A
        /// call whose first argument is a string or null binds here, because the other overload
        /// needs a DateTime first.
        /// </summary>
        public async Task<StaffSearchResponse> StaffSearchAsync(string? textFilter, bool? isActive, int[]? staffIds, PaginationRequest? pagination)
        {
            var request = new StaffSearchRequest();
            {
                request.TextFilter = textFilter;
                request.IsActive = isActive;
                request.StaffIds = staffIds;
                request.PageNumber = pagination?.PageNumber;
                request.PageSize = pagination?.PageSize;
                request.SortColumn = pagination?.SortColumn;
                request.SortDirection = pagination?.SortDirection;
            };

            return await _dataService.StaffSearchAsync(request);
        }

        /// <summary>
        /// This is the availability search. The two dates fill AvailabilityStartDate and
        /// AvailabilityEndDate, and staffTypeIds fills the request's StaffProfileIds. TextFilter,
        /// IsActive and StaffIds are never assigned here, so this overload does not combine text or
        /// active filters with the date window.
        /// </summary>
        public async Task<StaffSearchResponse> StaffSearchAsync(DateTime dateFrom, DateTime dateTo, int[]? staffTypeIds = null, PaginationRequest? pagination = null)
        {
            var request = new StaffSearchRequest();
            {
                request.StaffProfileIds = staffTypeIds;
                request.AvailabilityStartDate = dateFrom;
                request.AvailabilityEndDate = dateTo;
                request.PageNumber = pagination?.PageNumber;
                request.PageSize = pagination?.PageSize;
                request.SortColumn = pagination?.SortColumn;
                request.SortDirection = pagination?.SortDirection;
            };

            return await _dataService.StaffSearchAsync(request);
        }

        /// <summary>
        /// The staff record is read by id and mapped into BStaffToEdit. The result is null only
        /// when the service returns no response.
        /// </summary>
        public async Task<BStaffToEdit?> StaffGetForEditAsync(int? staffId)
        {
            var response = await _dataService.StaffGetForEditAsync(new StaffGetForEditRequest { Id = staffId });

            if (response != null)
                return _mapper.Map<BStaffToEdit>(response.ItemToEdit);

            return null;
        }

        /// <summary>
        /// The UI model is mapped to StaffToEdit before saving. Any field the mapping profile
        /// leaves out is not sent.
        /// </summary>
        public async Task<StaffSaveResponse> StaffSaveAsync(BStaffToEdit itemToEdit)
        {
            var staffToEdit = _mapper.Map<StaffToEdit>(itemToEdit);
            return await _dataService.StaffSaveAsync(new StaffSaveRequest { ItemToSave = staffToEdit });
        }

        /// <summary>
        /// Only the id is sent. The delete response comes back as the service gives it.
        /// </summary>
        public async Task<StaffDeleteResponse> StaffDeleteAsync(int itemIdToDelete)
            => await _dataService.StaffDeleteAsync(new()
            {
                ItemIdToDelete = itemIdToDelete
            });
        #endregion

        #region StaffProfile
        /// <summary>
        /// textFilter has no default and must be passed, even as null. The other parameters default
        /// to null and reach the request unchanged.
        /// </summary>
        public async Task<StaffProfileSearchResponse> StaffProfileSearchAsync(string? textFilter, bool? isActive = null, int[]? staffProfilesIds = null, PaginationRequest? pagination = null)
        {
            // As in the other searches, the braces below form a statement block on the constructed
            // request, and a null pagination leaves every paging field null.
            var request = new StaffProfileSearchRequest();
            {
                request.TextFilter = textFilter;
                request.IsActive = isActive;
                request.StaffProfilesIds = staffProfilesIds;
                request.PageNumber = pagination?.PageNumber;
                request.PageSize = pagination?.PageSize;
                request.SortColumn = pagination?.SortColumn;
                request.SortDirection = pagination?.SortDirection;
            };

            return await _dataService.StaffProfilesSearchAsync(request);
        }

        public async Task<BStaffProfileToEdit?> StaffProfileGetForEditAsync(int? staffProfileId)
        {
            var response = await _dataService.StaffProfileGetForEditAsync(new StaffProfileGetForEditRequest { Id = staffProfileId });

            if (response != null)
                return _mapper.Map<BStaffProfileToEdit>(response.ItemToEdit);

            return null;
        }

        public async Task<StaffProfileSaveResponse> StaffProfileSaveAsync(BStaffProfileToEdit itemToEdit)
        {
            var staffProfileToEdit = _mapper.Map<StaffProfileToEdit>(itemToEdit);
            return await _dataService.StaffProfileSaveAsync(new StaffProfileSaveRequest { ItemToSave = staffProfileToEdit });
        }
        #endregion

        #region StaffProfileCost

        /// <summary>
        /// staffProfileId is sent alongside the two date bounds and may be null, like them.
        /// </summary>
        public async Task<StaffProfileCostSearchResponse> StaffProfileCostSearchAsync(DateTime? beginDate, DateTime? endDate, int? staffProfileId)
            => await _dataService.StaffProfileCostsSearchAsync(new StaffProfileCostSearchRequest { BeginDate = beginDate, EndDate = endDate, StaffProfileId = staffProfileId });

        /// <summary>
        /// Same read path as the other entities, mapping into BStaffProfileCostToEdit, with null
        /// only when no response comes back.
        /// </summary>
        public async Task<BStaffProfileCostToEdit?> StaffProfileCostGetForEditAsync(int? staffProfileCostId)
        {
            var response = await _dataService.StaffProfileCostGetForEditAsync(new StaffProfileCostGetForEditRequest { Id = staffProfileCostId });

            if (response != null)
                return _mapper.Map<BStaffProfileCostToEdit>(response.ItemToEdit);

            return null;
        }

        public async Task<StaffProfileCostSaveResponse> StaffProfileCostSaveAsync(BStaffProfileCostToEdit itemToEdit)
        {
            var staffProfileCostToEdit = _mapper.Map<StaffProfileCostToEdit>(itemToEdit);
            return await _dataService.StaffProfileCostSaveAsync(new StaffProfileCostSaveRequest { ItemToSave = staffProfileCostToEdit });
        }

        public async Task<StaffProfileCostDeleteResponse> StaffProfileCostDeleteAsync(int itemIdToDelete)
            => await _dataService.StaffProfileCostDeleteAsync(new()
            {
                ItemIdToDelete = itemIdToDelete
            });

        /// <summary>
        /// Unlike the single-rate simulation lookups, this takes a list of profile ids and returns
        /// the service's Items list unmapped. It gives null when no response comes back.
        /// </summary>
        public async Task<List<StaffProfileCostToList>?> StaffProfileCostsForSimulationAsync(DateTime costDate, List<int> staffProfileIds)
        {
            var response = await _dataService.StaffProfileCostsForSimulationAsync(new StaffProfileCostsForSimulationRequest() { CostDate = costDate, StaffProfileIds = staffProfileIds});
            return response?.Items;
        }
        #endregion

        #region LunchCost
        /// <summary>
        /// Date-window search for lunch costs, with both bounds passed through unchanged.
        /// </summary>
        public async Task<LunchCostSearchResponse> LunchCostSearchAsync(DateTime? beginDate, DateTime? endDate)
            => await _dataService.LunchCostsSearchAsync(new LunchCostSearchRequest { BeginDate = beginDate, EndDate = endDate });

        public async Task<BLunchCostToEdit?> LunchCostGetForEditAsync(int? lunchCostId)
        {
            var response = await _dataService.LunchCostGetForEditAsync(new LunchCostGetForEditRequest { Id = lunchCostId });

            if (response != null)
                return _mapper.Map<BLunchCostToEdit>(response.ItemToEdit);

            return null;
        }

        /// <summary>
        /// The UI model is mapped to LunchCostToEdit and wrapped in the save request. The response
        /// is returned unmapped.
        /// </summary>
        public async Task<LunchCostSaveResponse> LunchCostSaveAsync(BLunchCostToEdit itemToEdit)
        {
            var lunchCostToEdit = _mapper.Map<LunchCostToEdit>(itemToEdit);
            return await _dataService.LunchCostSaveAsync(new LunchCostSaveRequest { ItemToSave = lunchCostToEdit });
        }

        /// <summary>
        /// Deletes by id only, with the request type inferred from the data-service parameter.
        /// </summary>
        public async Task<LunchCostDeleteResponse> LunchCostDeleteAsync(int itemIdToDelete)
            => await _dataService.LunchCostDeleteAsync(new()
            {
                ItemIdToDelete = itemIdToDelete
            });

        /// <summary>
        /// Same pattern as the margin and kilometer simulation lookups: one LunchCostToList for the
        /// date, or null when there is no response.
        /// </summary>
        public async Task<LunchCostToList?> LunchCostForSimulationAsync(DateTime simulationDate)
        {
            var response = await _dataService.LunchCostForSimulationAsync(new LunchCostForSimulationRequest() { SimulationDate = simulationDate });
            return response?.Result;
        }
        #endregion
    }
}
