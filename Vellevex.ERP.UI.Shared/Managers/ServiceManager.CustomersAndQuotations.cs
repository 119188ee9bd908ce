/*
 * Wraps data-service calls for customers, addresses, contacts, customer files, customer categories
 * and quotations as UI-level methods. Each method builds a request object from its arguments,
 * awaits the matching _dataService method, and either returns the service response unchanged or
 * maps its ItemToEdit into a UI edit model such as BCustomerToEdit through _mapper. Save,
 * generate, preview and conflict-check calls go the other way: the UI edit model is first mapped
 * into the service-side ToEdit type and then wrapped in the request. Search methods copy paging
 * and sort fields from an optional PaginationRequest and leave them null when none is given. The
 * only shared state used here is the _dataService and _mapper fields of the partial class, and no
 * call depends on an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Article;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Customer;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Shared.Services;

namespace Vellevex.ERP.UI.Shared.Managers
{
    public partial class ServiceManager
    {
        #region Customers

        /// <summary>
        /// Forwards the nullable id unchanged and converts the service item into the UI edit model,
        /// so callers never handle the service-side CustomerToEdit type.
        /// </summary>
        public async Task<BCustomerToEdit> CustomerGetForEditAsync(int? customerId)
        {
            var response = await _dataService.CustomerGetForEditAsync(new CustomerGetForEditRequest() { Id = customerId });
            // A null response short-circuits to null instead of reaching the mapper; a non-null
            // response is mapped even if its ItemToEdit is null.
            if (response != null)
            {
                return _mapper.Map<BCustomerToEdit>(response.ItemToEdit);
            }
            return null;
        }

        /// <summary>
        /// The UI model is mapped to CustomerToEdit before sending; the raw save response is
        /// returned so the caller can read whatever result fields it carries.
        /// </summary>
        public async Task<CustomerSaveResponse> CustomerSaveAsync(BCustomerToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<CustomerToEdit>(itemToEdit);
            return await _dataService.CustomerSaveAsync(new CustomerSaveRequest { ItemToSave = itemToSave });
        }

        /// <summary>
        /// No mapping is needed because only the id travels; the delete response is passed back as
        /// is.
        /// </summary>
        public async Task<CustomerDeleteResponse> CustomerDeleteAsync(int itemIdToDelete)
        {
            return await _dataService.CustomerDeleteAsync(new CustomerDeleteRequest() { ItemIdToDelete = itemIdToDelete });
        }

        #endregion Customers

        #region Addresses

        /// <summary>
        /// Every filter is optional and is copied straight into the request, so a null filter
        /// reaches the service as null. For example, with pagination = null the ?. operators leave
        /// PageNumber, PageSize, SortColumn and SortDirection all null rather than throwing.
        /// </summary>
        public async Task<AddressesSearchResponse> AddressesSearchAsync(
            string textFilter = null,
            int? customerId = null,
            bool? isActive = null,
            int[] adressesIds = null,
            PaginationRequest pagination = null)
        {
            var request = new AddressesSearchRequest
            {
                TextFilter = textFilter,
                CustomerId = customerId,
                IsActive = isActive,
                AdressesIds = adressesIds,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };

            return await _dataService.AddressesSearchAsync(request);
        }

        /// <summary>
        /// Same null-check-then-map pattern as the customer lookup, producing a BAddressToEdit.
        /// </summary>
        public async Task<BAddressToEdit> AddressGetForEditAsync(int? addressId)
        {
            var response = await _dataService.AddressGetForEditAsync(new AddressGetForEditRequest() { Id = addressId });
            if (response != null)
            {
                return _mapper.Map<BAddressToEdit>(response.ItemToEdit);
            }
            return null;
        }

        /// <summary>
        /// Maps the UI address model to AddressToEdit before wrapping it in the save request.
        /// </summary>
        public async Task<AddressSaveResponse> AddressSaveAsync(BAddressToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<AddressToEdit>(itemToEdit);
            return await _dataService.AddressSaveAsync(new AddressSaveRequest { ItemToSave = itemToSave });
        }

        /// <summary>
        /// Sends only the address id and the flag value, without mapping any edit model, so the
        /// default marker can change without saving the whole address.
        /// </summary>
        public async Task<AddressUpdateCustomerDefaultResponse> AddressUpdateCustomerDefaultAsync(int addressId, bool isCustomerDefault)
        {
            var request = new AddressUpdateCustomerDefaultRequest
            {
                AddressId = addressId,
                IsCustomerDefault = isCustomerDefault
            };
            return await _dataService.AddressUpdateCustomerDefaultAsync(request);
        }

        public async Task<AddressDeleteResponse> AddressDeleteAsync(int addressId)
        {
            return await _dataService.AddressDeleteAsync(new AddressDeleteRequest() { ItemIdToDelete = addressId });
        }

        #endregion Addresses

        #region Contacts

        /// <summary>
        /// Unlike the address search, textFilter and customerId have no defaults, so callers must
        /// pass them explicitly, even if only as null.
        /// </summary>
        public async Task<ContactsSearchResponse> ContactsSearchAsync(
            string textFilter,
            int? customerId,
            bool? isActive = null,
            int[] contactsIds = null,
            PaginationRequest pagination = null)
        {
            // Paging fields follow the same rule as the address search: a null pagination leaves
            // all four of them null.
            var request = new ContactsSearchRequest
            {
                TextFilter = textFilter,
                CustomerId = customerId,
                IsActive = isActive,
                ContactsIds = contactsIds,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };

            return await _dataService.ContactsSearchAsync(request);
        }

        /// <summary>
        /// Returns null when the service response is null; otherwise maps ItemToEdit into
        /// BContactToEdit.
        /// </summary>
        public async Task<BContactToEdit> ContactGetForEditAsync(int? contactId)
        {
            var response = await _dataService.ContactGetForEditAsync(new ContactGetForEditRequest() { Id = contactId });
            if (response != null)
            {
                return _mapper.Map<BContactToEdit>(response.ItemToEdit);
            }
            return null;
        }

        /// <summary>
        /// Maps the UI contact model to ContactToEdit before saving and returns the service
        /// response unchanged.
        /// </summary>
        public async Task<ContactSaveResponse> ContactSaveAsync(BContactToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<ContactToEdit>(itemToEdit);
            return await _dataService.ContactSaveAsync(new ContactSaveRequest { ItemToSave = itemToSave });
        }

        public async Task<ContactDeleteResponse> ContactDeleteAsync(int contactId)
        {
            return await _dataService.ContactDeleteAsync(new ContactDeleteRequest() { ItemIdToDelete = contactId });
        }

        #endregion Contacts

        #region CustomerAppFiles

        /// <summary>
        /// customerId is a non-nullable int here, so every file search is scoped to one customer;
        /// pagination may still be null, which leaves the paging fields null.
        /// </summary>
        public async Task<CustomerAppFileSearchResponse> GetCustomerAppFileSearchAsync(int customerId, string textFilter, PaginationRequest pagination)
        {
            var request = new CustomerAppFileSearchRequest
            {
                CustomerId = customerId,
                TextFilter = textFilter,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };

            return await _dataService.CustomerAppFileSearchAsync(request);
        }

        /// <summary>
        /// A file is looked up by the pair of customer id and file id, both required.
        /// </summary>
        public async Task<BCustomerAppFileToEdit> GetCustomerAppFileForEditAsync(int customerId, int appFileId)
        {
            var request = new CustomerAppFileGetForEditRequest()
            {
                CustomerId = customerId,
                AppFileId = appFileId
            };

            var response = await _dataService.CustomerAppFileGetForEditAsync(request);

            // Instead of an explicit null check, the null-conditional passes null to the mapper
            // when the response is null, so what comes back then depends on the mapper
            // configuration.
            return _mapper.Map<BCustomerAppFileToEdit>(response?.ItemToEdit);
        }

        /// <summary>
        /// Maps the UI file model to CustomerAppFileToEdit before wrapping it in the save request.
        /// </summary>
        public async Task<CustomerAppFileSaveResponse> SaveCustomerAppFileAsync(BCustomerAppFileToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<CustomerAppFileToEdit>(itemToEdit);

            return await _dataService.CustomerAppFileSaveAsync(new CustomerAppFileSaveRequest { ItemToSave = itemToSave });
        }

        /// <summary>
        /// Deletion is addressed by the same customer id and file id pair used for the lookup, not
        /// by a single item id.
        /// </summary>
        public async Task<CustomerAppFileDeleteResponse> DeleteCustomerAppFileAsync(int customerId, int appFileId)
        {
            return await _dataService.CustomerAppFileDeleteAsync(new CustomerAppFileDeleteRequest() { CustomerId = customerId, AppFileId = appFileId });
        }

        #endregion CustomerAppFiles

        #region CustomerCategories

        /// <summary>
        /// textFilter and isActive must be supplied (possibly null); only pagination is optional,
        /// with the same null-to-null paging rule.
        /// </summary>
        public async Task<CustomerCategoriesSearchResponse> CustomerCategoriesSearchAsync(
              string textFilter,
              bool? isActive,
              PaginationRequest pagination = null)
        {
            var request = new CustomerCategoriesSearchRequest
            {
                TextFilter = textFilter,
                IsActive = isActive,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };

            return await _dataService.CustomerCategoriesSearchAsync(request);
        }

        /// <summary>
        /// Returns null for a null response; otherwise maps the category item into
        /// BCustomerCategoryToEdit.
        /// </summary>
        public async Task<BCustomerCategoryToEdit> CustomerCategoryGetForEditAsync(int? CustomerCategoryId)
        {
            var response = await _dataService.CustomerCategoryGetForEditAsync(new CustomerCategoryGetForEditRequest() { Id = CustomerCategoryId });
            if (response != null)
            {
                return _mapper.Map<BCustomerCategoryToEdit>(response.ItemToEdit);
            }
            return null;
        }

        /// <summary>
        /// Maps the UI category model to CustomerCategoryToEdit and returns the raw save response.
        /// </summary>
        public async Task<CustomerCategorySaveResponse> CustomerCategorySaveAsync(BCustomerCategoryToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<CustomerCategoryToEdit>(itemToEdit);
            return await _dataService.CustomerCategorySaveAsync(new CustomerCategorySaveRequest { ItemToSave = itemToSave });
        }

        public async Task<CustomerCategoryDeleteResponse> CustomerCategoryDeleteAsync(int idToDelete)
        {
            return await _dataService.CustomerCategoryDeleteAsync(new CustomerCategoryDeleteRequest() { ItemIdToDelete = idToDelete });
        }

        #endregion CustomerCategories

        #region Quotations

        /// <summary>
        /// All filters default to null, and null date bounds are sent as null. onlyDone changes how
        /// the States argument is used.
        /// </summary>
        public async Task<QuotationSearchResponse> QuotationSearchAsync(
              string textFilter = null,
              List<QuotationState> States = null,
              DateTime? sendingDate_FilterStart = null,
              DateTime? sendingDate_FilterEnd = null,
              DateTime? validDate_FilterStart = null,
              DateTime? validDate_FilterEnd = null,
              DateTime? manifestationDate_FilterStart = null,
              DateTime? manifestationDate_FilterEnd = null,
              DateTime? manifestationDate_FilterEndedBefore = null,
              int[] creatorUserIds = null,
              int[] sellerUserIds = null,
              PaginationRequest pagination = null,
              bool onlyDone = false)
        {
            // When onlyDone is true the caller's States list is discarded, not merged: passing
            // States = {SomeState} with onlyDone = true sends a new list holding only ACHIEVED.
            // With onlyDone false, States is passed through, including null.
            var request = new QuotationSearchRequest
            {
                TextFilter = textFilter,
                States = onlyDone ? new() { QuotationState.ACHIEVED } : States,
                SendingDate_FilterStart = sendingDate_FilterStart,
                SendingDate_FilterEnd = sendingDate_FilterEnd,
                ValidDate_FilterStart = validDate_FilterStart,
                ValidDate_FilterEnd = validDate_FilterEnd,
                ManifestationDate_FilterStart = manifestationDate_FilterStart,
                ManifestationDate_FilterEnd = manifestationDate_FilterEnd,
                Manifestation_FilterEndedBefore = manifestationDate_FilterEndedBefore,
                CreatorUserIds = creatorUserIds,
                SellerUserIds = sellerUserIds,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };

            return await _dataService.QuotationsSearchAsync(request);
        }

        /// <summary>
        /// Awaits the service call only; the method returns no value to its caller.
        /// </summary>
        public async Task QuotationGetStateAsync(int quotationId)
        {
            await _dataService.QuotationGetStateAsync(new QuotationGetStateRequest() { Id = quotationId });
        }
        /// <summary>
        /// Sends the quotation id, the target state and the optional state date in one request;
        /// nothing from the response is returned.
        /// </summary>
        public async Task QuotationSetStateAsync(int quotationId, QuotationState newState, DateTime? newStateDate)
        {
            await _dataService.QuotationSetStateAsync(new QuotationSetStateRequest() { Id = quotationId, NewState = newState, NewStateDate = newStateDate });
        }

        /// <summary>
        /// Returns null for a null response; otherwise maps ItemToEdit into BQuotationToEdit.
        /// </summary>
        public async Task<BQuotationToEdit> QuotationGetForEditAsync(int? quotationId)
        {
            var response = await _dataService.QuotationGetForEditAsync(new QuotationGetForEditRequest() { Id = quotationId });
            if (response != null)
            {
                return _mapper.Map<BQuotationToEdit>(response.ItemToEdit);
            }
            return null;
        }

        /// <summary>
        /// Passes the user id along with the source quotation id, and maps the result into the same
        /// BQuotationToEdit type as the edit lookup, so the duplicate can go through the normal
        /// edit and save path.
        /// </summary>
        public async Task<BQuotationToEdit> QuotationGetForDuplicateAsync(int? quotationId, int? userId)
        {
            var response = await _dataService.QuotationGetForDuplicateAsync(new QuotationGetForDuplicateRequest() { Id = quotationId, UserId = userId });
            if (response != null)
            {
                return _mapper.Map<BQuotationToEdit>(response.ItemToEdit);
            }
            return null;
        }

        /// <summary>
        /// Maps the UI quotation to QuotationToEdit and returns the raw save response.
        /// </summary>
        public async Task<QuotationSaveResponse> QuotationSaveAsync(BQuotationToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<QuotationToEdit>(itemToEdit);
            return await _dataService.QuotationSaveAsync(new QuotationSaveRequest { ItemToSave = itemToSave });
        }

        public async Task<QuotationDeleteResponse> QuotationDeleteAsync(int itemIdToDelete)
        {
            return await _dataService.QuotationDeleteAsync(new QuotationDeleteRequest() { ItemIdToDelete = itemIdToDelete });
        }

        /// <summary>
        /// Only quotationLineId is required; the nomenclature, kit and usage-percent values are
        /// forwarded unchanged, including nulls.
        /// </summary>
        public async Task<QuotationLineSetKitResponse> QuotationLineSetKitAsync(int quotationLineId, int? alternateNomenclatureId, int? kitId, decimal? kitUsagePercent)
        {
            return await _dataService.QuotationLineSetKitAsync(new QuotationLineSetKitRequest() { QuotationLineId = quotationLineId, AlternateNomenclatureId = alternateNomenclatureId, KitId = kitId, KitUsagePercent = kitUsagePercent });
        }

        /// <summary>
        /// Same shape as the line kit call, but addressed by a nomenclature simulation id and
        /// without a usage percent.
        /// </summary>
        public async Task<NomenclatureSimulationSetKitResponse> NomenclatureSimulationSetKitAsync(int nomenclatureSimulationId, int? alternateNomenclatureId, int? kitId)
        {
            return await _dataService.NomenclatureSimulationSetKitAsync(new NomenclatureSimulationSetKitRequest() { NomenclatureSimulationId = nomenclatureSimulationId, AlternateNomenclatureId = alternateNomenclatureId, KitId = kitId });
        }

        /// <summary>
        /// Maps the current in-memory quotation and sends it for a conflict check; the method
        /// itself does not call any save method.
        /// </summary>
        public async Task<Quotation_CheckConflictsResponse> Quotation_CheckConflictsAsync(BQuotationToEdit itemToEdit)
        {
            var item = _mapper.Map<QuotationToEdit>(itemToEdit);
            return await _dataService.Quotation_CheckConflictsAsync(new Quotation_CheckConflictsRequest() { Quotation = item });
        }

        /// <summary>
        /// Maps the in-memory quotation for printing and forwards the caller's
        /// includeMergedDocuments flag with it.
        /// </summary>
        public async Task<QuotationPrintPreviewResponse> QuotationPrintPreviewAsync(BQuotationToEdit itemToEdit, bool includeMergedDocuments)
        {
            var item = _mapper.Map<QuotationToEdit>(itemToEdit);

            return await _dataService.QuotationPrintPreviewAsync(new QuotationPrintPreviewRequest() { ItemToPrint = item, IncludeMergedDocuments = includeMergedDocuments });
        }

        /// <summary>
        /// Uses the same mapping and ItemToSave field as QuotationSaveAsync, but calls the
        /// service's generate operation instead of its save operation.
        /// </summary>
        public async Task<QuotationGenerateResponse> QuotationGenerateAsync(BQuotationToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<QuotationToEdit>(itemToEdit);

            return await _dataService.QuotationGenerateAsync(new QuotationGenerateRequest { ItemToSave = itemToSave });
        }

        /// <summary>
        /// Deletes one quotation at a time, awaiting each call before starting the next. Each
        /// delete response is discarded, an empty array does nothing, and an exception from one
        /// delete leaves the remaining ids unprocessed.
        /// </summary>
        public async Task QuotationsDeleteAsync(int[] quotationIds)
        {
            foreach (var quotationId in quotationIds)
            {
                await QuotationDeleteAsync(quotationId);
            }
        }

        /// <summary>
        /// Sends only the article ids and returns the service response without mapping.
        /// </summary>
        public async Task<QuotationArticleAppFilesSearchResponse> QuotationArticleAppFilesSearchAsync(int[] articlesIds)
        {
            var request = new QuotationArticleAppFilesSearchRequest
            {
                ArticlesIds = articlesIds
            };

            return await _dataService.QuotationArticleAppFilesSearchAsync(request);
        }

        /// <summary>
        /// Same as the article search but keyed by nomenclature ids.
        /// </summary>
        public async Task<QuotationNomenclatureAppFilesSearchResponse> QuotationNomenclatureAppFilesSearchAsync(int[] nomenclaturesIds)
        {
            var request = new QuotationNomenclatureAppFilesSearchRequest
            {
                NomenclaturesIds = nomenclaturesIds
            };

            return await _dataService.QuotationNomenclatureAppFilesSearchAsync(request);
        }

        /// <summary>
        /// The request is built with no filters set.
        /// </summary>
        public async Task<QuotationGeneralAppFilesSearchResponse> QuotationGeneralAppFilesSearchAsync()
        {
            var request = new QuotationGeneralAppFilesSearchRequest();

            return await _dataService.QuotationGeneralAppFilesSearchAsync(request);
        }

        /// <summary>
        /// Requires a quotation id; the text filter and paging values are copied as in the other
        /// searches, with a null pagination leaving the paging fields null.
        /// </summary>
        public async Task<QuotationSpecificAppFileSearchResponse> GetQuotationSpecificAppFileSearchAsync(int quotationId, string textFilter, PaginationRequest pagination)
        {
            var request = new QuotationSpecificAppFileSearchRequest
            {
                QuotationId = quotationId,
                TextFilter = textFilter,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };

            return await _dataService.QuotationSpecificAppFileSearchAsync(request);
        }
        #endregion Quotations
    }
}
