/*
 * Wraps the quotation report operations of the data service for the UI layer. Each method builds a
 * request object and awaits the service. Edit items are converted with AutoMapper in both
 * directions between the UI edit model and the service DTO. Bulk deletion works by calling the
 * single-item delete once per id.
 */
using AutoMapper;
using System;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Staff;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Shared.Managers
{
    public partial class ServiceManager
    {
        /// <summary>
        /// When pagination is null, all four paging and sort fields are sent as null, and the
        /// service decides what that means.
        /// </summary>
        public async Task<QuotationReportSearchResponse> QuotationReportSearchAsync(string textFilter, DateTime dateBegin, DateTime dateEnd, int[] staffIds,int[] quotationIds, PaginationRequest pagination)
        {
            var request = new QuotationReportSearchRequest
            {
                TextFilter = textFilter,
                DateBegin = dateBegin,
                DateEnd = dateEnd,
                StaffIds = staffIds,
                QuotationIds= quotationIds,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };
            return await _dataService.QuotationReportSearchAsync(request);
        }
        public async Task<BQuotationReportToEdit> QuotationReportGetForEditAsync(int? quotationReportId)
        {
            var itemByIdResponse = await _dataService.QuotationReportGetForEditAsync(new QuotationReportGetForEditRequest() { Id = quotationReportId });
            // A null service response gives null instead of a mapped object. The caller must treat
            // that as not found or failed.
            if (itemByIdResponse != null)
                return _mapper.Map<BQuotationReportToEdit>(itemByIdResponse.ItemToEdit);
            return null;
        }
        public async Task<QuotationReportSaveResponse> QuotationReportSaveAsync(BQuotationReportToEdit itemToEdit)
        {
            // The UI edit model is mapped back to the DTO before saving, so fields with no mapping
            // are not sent.
            var dtoItem = _mapper.Map<QuotationReportToEdit>(itemToEdit);
            return await _dataService.QuotationReportSaveAsync(new QuotationReportSaveRequest() { ItemToSave = dtoItem });
        }
        public async Task<QuotationReportDeleteResponse> QuotationReportDeleteAsync(int itemIdToDelete) =>
            await _dataService.QuotationReportDeleteAsync(new QuotationReportDeleteRequest() { ItemIdToDelete = itemIdToDelete });
        /// <summary>
        /// Deletes run one at a time, in array order, and their responses are thrown away. An empty
        /// array does nothing, and a null array throws when the loop starts.
        /// </summary>
        public async Task QuotationReportsDeleteAsync(int[] idsToDelete)
        {
            foreach (var id in idsToDelete)
            {
                await QuotationReportDeleteAsync(id);
            }
        }       
    }
}
