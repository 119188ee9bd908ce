/*
 * Exposes the UI's operations for articles, nomenclatures and their simulations, kits, movements,
 * reservations, attached files, article categories, barcode printing and customer search, each as
 * a thin async wrapper over the shared _dataService. Search methods gather filters and optional
 * paging into a request object and return the service response as received. Get-for-edit methods
 * fetch a response and convert its ItemToEdit into a UI-side editable model through _mapper, and
 * save methods map that model back to a DTO before sending it. Delete methods wrap identifiers in
 * a request. The nomenclature simulation load and save skip the mapper, and the save writes the
 * returned id back onto the caller's object.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Vellevex.ERP.Model.Service;
using Vellevex.ERP.Model.Service.AppFile;
using Vellevex.ERP.Model.Service.Article;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Customer;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Shared.Services;

namespace Vellevex.ERP.UI.Shared.Managers
{

    public partial class ServiceManager
    {
        #region articles

        /// <summary>
        /// Each argument is copied unchanged into the request and nothing is validated or defaulted
        /// here, so how a null filter is read is left to the data service. When pagination is null,
        /// the four paging fields all become null through the null-conditional reads. For example,
        /// ArticleSearchAsync("abc", true, null, null, null, null, false, null) sends TextFilter
        /// "abc", IsActive true and no paging values.
        /// </summary>
        public async Task<ArticleSearchResponse> ArticleSearchAsync(string? textFilter, bool? isActive, int[]? articlesIds, int[]? articlesCategoriesIds, int[]? kitsIds, int? forcedKitId, bool checkAvailableQuantity, PaginationRequest? pagination)
        {
            var req = new ArticleSearchRequest()
            {
                TextFilter = textFilter,
                IsActive = isActive,

                ArticlesIds = articlesIds,
                ArticlesCategoriesIds = articlesCategoriesIds,
                KitsIds = kitsIds,
                ForcedKitId = forcedKitId,
                CheckAvailableQuantity = checkAvailableQuantity,

                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };
            // The response is returned as received, including a null one, and search results are
            // not mapped.
            return await _dataService.ArticlesSearchAsync(req);
        }
        /// <summary>
        /// Loads one article and converts the service's ItemToEdit into a BArticleToEdit through
        /// the mapper. A null response returns null without calling the mapper, so callers must
        /// check for null before binding the result. A null articleId is sent as it is.
        /// </summary>
        public async Task<BArticleToEdit> ArticleGetForEditAsync(int? articleId)
        {
            var response = await _dataService.ArticleGetForEditAsync(new ArticleGetForEditRequest() { Id = articleId });
            if (response != null)
                return _mapper.Map<BArticleToEdit>(response.ItemToEdit);
            else
                return null;
        }
        /// <summary>
        /// The UI model is mapped to the DTO ArticleToEdit before sending, so only what the mapper
        /// copies reaches the service. The save response is returned unchanged.
        /// </summary>
        public async Task<ArticleSaveResponse> ArticleSaveAsync(BArticleToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<Vellevex.ERP.Model.DTO.ArticleToEdit>(itemToEdit);
            return await _dataService.ArticleSaveAsync(new ArticleSaveRequest() { ItemToSave = itemToSave });
        }
        /// <summary>
        /// Sends only the id. The caller has to read success or failure from the returned response,
        /// because nothing is checked here.
        /// </summary>
        public async Task<ArticleDeleteResponse> ArticleDeleteAsync(int itemIdToDelete)
        {
            return await _dataService.ArticleDeleteAsync(new ArticleDeleteRequest() { ItemIdToDelete = itemIdToDelete });
        }

        #endregion

        #region nomenclatures

        /// <summary>
        /// Follows the same pattern as ArticleSearchAsync, but every filter after isActive is
        /// optional. The three availability values travel together: availability_Check defaults to
        /// false, and the date bounds are forwarded even when the check is off, leaving their use
        /// to the service.
        /// </summary>
        public async Task<NomenclatureSearchResponse> NomenclatureSearchAsync(string? textFilter, bool? isActive, int[]? nomenclaturesIds = null, bool availability_Check = false, DateTime? availability_DateBegin = null, DateTime? availability_DateEnd = null, PaginationRequest? pagination = null)
        {
            var req = new NomenclatureSearchRequest()
            {
                TextFilter = textFilter,
                IsActive = isActive,

                NomenclaturesIds = nomenclaturesIds,

                Availability_Check = availability_Check,
                Availability_DateBegin = availability_DateBegin,
                Availability_DateEnd = availability_DateEnd,

                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };
            return await _dataService.NomenclaturesSearchAsync(req);
        }
        /// <summary>
        /// A null response returns null without mapping. Otherwise ItemToEdit is converted to
        /// BNomenclatureToEdit.
        /// </summary>
        public async Task<BNomenclatureToEdit> NomenclatureGetForEditAsync(int? nomenclatureId)
        {
            var response = await _dataService.NomenclatureGetForEditAsync(new NomenclatureGetForEditRequest() { Id = nomenclatureId });
            if (response != null)
                return _mapper.Map<BNomenclatureToEdit>(response.ItemToEdit);
            else
                return null;
        }
        /// <summary>
        /// Même chargement que <see cref="NomenclatureGetForEditAsync"/>
        /// </summary>
        public Task<BNomenclatureToEdit> NomenclatureReadAsync(int? nomenclatureId) => NomenclatureGetForEditAsync(nomenclatureId);

        /// <summary>
        /// Fetches the articles linked to one nomenclature and maps the whole collection to
        /// BArticleInNomenclatureToEdit in a single call. A null response gives null rather than an
        /// empty sequence, so code that enumerates the result must guard against it.
        /// </summary>
        public async Task<IEnumerable<BArticleInNomenclatureToEdit>> NomenclatureGetArticlesAsync(int? nomenclatureId)
        {
            NomenclatureGetArticlesResponse response = await _dataService.NomenclatureGetArticlesAsync(new NomenclatureGetArticlesRequest() { NomenclatureId = nomenclatureId });
            if (response != null)
                return _mapper.Map<IEnumerable<BArticleInNomenclatureToEdit>>(response.Items);
            else
                return null;
        }

        #endregion

        #region staffProfiles

        /// <summary>
        /// Same shape as NomenclatureGetArticlesAsync, but for staff profiles. A null response also
        /// yields null here, not an empty list.
        /// </summary>
        public async Task<IEnumerable<BStaffProfileInNomenclatureToEdit>> NomenclatureGetStaffProfilesAsync(int? nomenclatureId)
        {
            NomenclatureGetStaffProfilesResponse response = await _dataService.NomenclatureGetStaffProfilesAsync(new NomenclatureGetStaffProfilesRequest() { NomenclatureId = nomenclatureId });
            if (response != null)
                return _mapper.Map<IEnumerable<BStaffProfileInNomenclatureToEdit>>(response.Items);
            else
                return null;
        }
        /// <summary>
        /// Maps the UI model to the DTO NomenclatureToEdit and sends it. Any id the service assigns
        /// is available only in the returned response and is not written back to itemToEdit, unlike
        /// the simulation save.
        /// </summary>
        public async Task<NomenclatureSaveResponse> NomenclatureSaveAsync(BNomenclatureToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<Vellevex.ERP.Model.DTO.NomenclatureToEdit>(itemToEdit);
            return await _dataService.NomenclatureSaveAsync(new NomenclatureSaveRequest() { ItemToSave = itemToSave });
        }
        /// <summary>
        /// Deletes by id and returns the service response without inspecting it.
        /// </summary>
        public async Task<NomenclatureDeleteResponse> NomenclatureDeleteAsync(int itemIdToDelete)
        {
            return await _dataService.NomenclatureDeleteAsync(new NomenclatureDeleteRequest() { ItemIdToDelete = itemIdToDelete });
        }
        #endregion

        #region nomenclatureSimulation

        /// <summary>
        /// Unlike the mapped loads, this one requires both a response and a non-null ItemToEdit. It
        /// builds the UI object with the BNomenclatureToSimulate constructor instead of the mapper,
        /// so a response that carries no item also produces null.
        /// </summary>
        public async Task<BNomenclatureToSimulate> NomenclatureSimulationGetForEditAsync(int? nomenclatureSimulationId)
        {
            var response = await _dataService.NomenclatureSimulationGetForEditAsync(new NomenclatureSimulationGetForEditRequest() { Id = nomenclatureSimulationId });
            if (response != null && response.ItemToEdit != null)
            {
                return new BNomenclatureToSimulate(response.ItemToEdit);
            }
            return null;
        }
        /// <summary>
        /// itemToEdit must not be null, because ToNomenclatureSimulation is called on it before any
        /// request is built. The conversion happens on the UI model itself rather than through
        /// _mapper.
        /// </summary>
        public async Task<NomenclatureSimulationSaveResponse> NomenclatureSimulationSaveAsync(BNomenclatureToSimulate itemToEdit)
        {
            var itemToSave = itemToEdit.ToNomenclatureSimulation();
            var response = await _dataService.NomenclatureSimulationSaveAsync(new NomenclatureSimulationSaveRequest() { ItemToSave = itemToSave });
            if (response != null)
            {
                // When the service reports an id, it is stored on the caller's object, so that
                // same instance now carries the identifier it was saved under. If SavedItemId has
                // no value, the object's existing NomenclatureSimulationId is left as it was.
                if (response.SavedItemId.HasValue)
                {
                    itemToEdit.NomenclatureSimulationId = response.SavedItemId;
                }
            }
            // The response is returned even when it is null. In that case itemToEdit is not
            // modified.
            return response;
        }
        /// <summary>
        /// Here the simulation id is a required int, unlike the nullable id of the load.
        /// kitUsagePercent may be null and is forwarded as is.
        /// </summary>
        public async Task<NomenclatureSimulationSaveKitUsageResponse> NomenclatureSimulationSaveKitUsageAsync(int nomenclatureSimulationId,decimal? kitUsagePercent)
        {
            return await _dataService.NomenclatureSimulationSaveKitUsageAsync(new NomenclatureSimulationSaveKitUsageRequest() { NomenclatureSimulationId = nomenclatureSimulationId, KitUsagePercent = kitUsagePercent });            
        }
        /// <summary>
        /// Requests margins for several simulations in one call. The array is forwarded as given,
        /// with no null or empty check.
        /// </summary>
        public async Task<NomenclaturesSimulationsMarginsSearchResponse> NomenclaturesSimulationsMarginsSearchAsync(int[] nomenclaturesSimulationsIds)
        {
            return await _dataService.NomenclaturesSimulationsMarginsSearchAsync(new NomenclaturesSimulationsMarginsSearchRequest()
            {
                NomenclaturesSimulationsIds = nomenclaturesSimulationsIds,
            });

        }

        #endregion

        #region kits

        /// <summary>
        /// Works like NomenclatureSearchAsync and adds a nomenclatureIds filter. kitsIds has no
        /// default value, so callers must pass it explicitly, even as null. The availability dates
        /// are forwarded whether or not availability_Check is set.
        /// </summary>
        public async Task<KitSearchResponse> KitSearchAsync(string? textFilter, bool? isActive, int[]? kitsIds, int[]? nomenclatureIds = null, bool availability_Check = false, DateTime? availability_DateBegin = null, DateTime? availability_DateEnd = null, PaginationRequest? pagination = null)
        {
            var req = new KitSearchRequest()
            {
                TextFilter = textFilter,
                IsActive = isActive,

                KitsIds = kitsIds,
                NomenclatureIds = nomenclatureIds,

                Availability_Check = availability_Check,
                Availability_DateBegin = availability_DateBegin,
                Availability_DateEnd = availability_DateEnd,

                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };
            return await _dataService.KitsSearchAsync(req);
        }
        /// <summary>
        /// A null response returns null without mapping. Otherwise the service's ItemToEdit is
        /// converted to BKitToEdit.
        /// </summary>
        public async Task<BKitToEdit> KitGetForEditAsync(int? kitId)
        {
            var response = await _dataService.KitGetForEditAsync(new KitGetForEditRequest() { Id = kitId });
            if (response != null)
                return _mapper.Map<BKitToEdit>(response.ItemToEdit);
            else
                return null;
        }
        /// <summary>
        /// Maps BKitToEdit to the DTO KitToEdit before sending, so only mapped fields reach the
        /// service.
        /// </summary>
        public async Task<KitSaveResponse> KitSaveAsync(BKitToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<Vellevex.ERP.Model.DTO.KitToEdit>(itemToEdit);
            return await _dataService.KitSaveAsync(new KitSaveRequest() { ItemToSave = itemToSave });
        }
        /// <summary>
        /// Deletes by id and returns the response unchanged.
        /// </summary>
        public async Task<KitDeleteResponse> KitDeleteAsync(int itemIdToDelete)
        {
            return await _dataService.KitDeleteAsync(new KitDeleteRequest() { ItemIdToDelete = itemIdToDelete });
        }

        #endregion

        #region movements
        /// <summary>
        /// Movement search has no text or active-state filter. Either date may be null and both are
        /// forwarded unchanged, so an open-ended range is left to the service to interpret.
        /// </summary>
        public async Task<MovementSearchResponse> MovementSearchAsync(DateTime? startDate, DateTime? endDate, int[]? articlesIds, int[]? kitsIds, PaginationRequest? pagination)
        {
            var req = new MovementSearchRequest()
            {
                StartDate = startDate,
                EndDate = endDate,
                ArticlesIds = articlesIds,
                KitsIds = kitsIds,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };
            return await _dataService.MovementsSearchAsync(req);
        }
        /// <summary>
        /// A null response returns null. Otherwise ItemToEdit is mapped to BMovementToEdit.
        /// </summary>
        public async Task<BMovementToEdit> MovementGetForEditAsync(int? movementId)
        {
            var response = await _dataService.MovementGetForEditAsync(new MovementGetForEditRequest() { Id = movementId });
            if (response != null)
                return _mapper.Map<BMovementToEdit>(response.ItemToEdit);
            else
                return null;
        }
        /// <summary>
        /// Converts the UI model to the DTO MovementToEdit through the mapper, then sends it.
        /// </summary>
        public async Task<MovementSaveResponse> MovementSaveAsync(BMovementToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<Vellevex.ERP.Model.DTO.MovementToEdit>(itemToEdit);
            return await _dataService.MovementSaveAsync(new MovementSaveRequest() { ItemToSave = itemToSave });
        }
        /// <summary>
        /// Deletes by id and returns the response as received.
        /// </summary>
        public async Task<MovementDeleteResponse> MovementDeleteAsync(int itemIdToDelete)
        {
            return await _dataService.MovementDeleteAsync(new MovementDeleteRequest() { ItemIdToDelete = itemIdToDelete });
        }
        #endregion

        #region reservations
        /// <summary>
        /// The starkDate parameter fills the request's StartDate. Both bounds are nullable here,
        /// unlike the equipment and conflict searches below.
        /// </summary>
        public async Task<ReservationSearchResponse> ReservationSearchAsync(DateTime? starkDate, DateTime? endDate, int[]? reservationsIds, PaginationRequest? pagination)
        {
            var req = new ReservationSearchRequest()
            {
                StartDate = starkDate,
                EndDate = endDate,
                ReservationsIds = reservationsIds,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };
            return await _dataService.ReservationsSearchAsync(req);
        }
        
        /// <summary>
        /// Both dates are non-nullable, so a range is always sent. The three id arrays can narrow
        /// the search to specific articles, kits or nomenclatures. This search has no paging.
        /// </summary>
        public async Task<EquipmentReservationSearchResponse> EquipmentReservationSearchAsync(DateTime starkDate, DateTime endDate, int[]? articlesIds, int[]? kitsIds, int[]? nomenclaturesIds)
        {
            var req = new EquipmentReservationSearchRequest()
            {
                StartDate = starkDate,
                EndDate = endDate,

                ArticlesIds = articlesIds,
                KitsIds = kitsIds,
                NomenclaturesIds = nomenclaturesIds
            };
            return await _dataService.EquipmentReservationsSearchAsync(req);
        }

        /// <summary>
        /// Sends only a required date range, with no id filter and no paging.
        /// </summary>
        public async Task<ReservationsSearchConflictsResponse> ReservationsSearchConflictsAsync(DateTime starkDate, DateTime endDate)
        {
            var req = new ReservationsSearchConflictsRequest()
            {
                StartDate = starkDate,
                EndDate = endDate,
            };
            return await _dataService.ReservationsSearchConflictsAsync(req);
        }
        /// <summary>
        /// Takes a single date rather than a range and forwards it unchanged.
        /// </summary>
        public async Task<ReservationsGetDetailledConflictsResponse> ReservationsGetDetailledConflictsAsync(DateTime reservationDate)
        {
            var req = new ReservationsGetDetailledConflictsRequest()
            {
                ReservationDate = reservationDate,
            };
            return await _dataService.ReservationsGetDetailledConflictsAsync(req);
        }

        /// <summary>
        /// A null response returns null. Otherwise ItemToEdit is mapped to BReservationToEdit.
        /// </summary>
        public async Task<BReservationToEdit> ReservationGetForEditAsync(int? reservationId)
        {
            var response = await _dataService.ReservationGetForEditAsync(new ReservationGetForEditRequest() { Id = reservationId });
            if (response != null)
                return _mapper.Map<BReservationToEdit>(response.ItemToEdit);
            else
                return null;
        }

        /// <summary>
        /// Maps BReservationToEdit to the DTO ReservationToEdit and sends it. The response is
        /// returned without changing itemToEdit.
        /// </summary>
        public async Task<ReservationSaveResponse> ReservationSaveAsync(BReservationToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<Vellevex.ERP.Model.DTO.ReservationToEdit>(itemToEdit);
            return await _dataService.ReservationSaveAsync(new ReservationSaveRequest() { ItemToSave = itemToSave });
        }
        /// <summary>
        /// Deletes by id and returns the response unchanged.
        /// </summary>
        public async Task<ReservationDeleteResponse> ReservationDeleteAsync(int itemIdToDelete)
        {
            return await _dataService.ReservationDeleteAsync(new ReservationDeleteRequest() { ItemIdToDelete = itemIdToDelete });
        }
        #endregion


        #region articleAppFiles

        /// <summary>
        /// Lists the files attached to one article. articleId is a required int and is always sent,
        /// while the text filter and paging stay optional.
        /// </summary>
        public async Task<ArticleAppFileSearchResponse> GetArticleAppFileSearchAsync(int articleId, string? textFilter, PaginationRequest? pagination)
        {

            var req = new ArticleAppFileSearchRequest()
            {
                ArticleId = articleId,
                TextFilter = textFilter,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };
            return await _dataService.ArticleAppFileSearchAsync(req);
        }


        /// <summary>
        /// A file link is identified by both the article id and the file id. There is no explicit
        /// null branch here: resp?.ItemToEdit hands null to the mapper when the response is null,
        /// so the result in that case depends on how the mapper treats a null source.
        /// </summary>
        public async Task<BArticleAppFileToEdit> GetArticleAppFileForEditAsync(int articleId, int appFileId)
        {
            var resp = await _dataService.ArticleAppFileGetForEditAsync(new ArticleAppFileGetForEditRequest()
            {
                ArticleId = articleId,
                AppFileId = appFileId
            }
                );
            return _mapper.Map<BArticleAppFileToEdit>(resp?.ItemToEdit);
        }
        /// <summary>
        /// Maps the UI model to the DTO ArticleAppFileToEdit and sends it. The response is returned
        /// as is.
        /// </summary>
        public async Task<ArticleAppFileSaveResponse> SaveArticleAppFileAsync(BArticleAppFileToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<Vellevex.ERP.Model.DTO.ArticleAppFileToEdit>(itemToEdit);
            return await _dataService.ArticleAppFileSaveAsync(new ArticleAppFileSaveRequest()
            {
                ItemToSave = itemToSave
            }
                );

        }
        /// <summary>
        /// Both ids are required, because the pair identifies which article's file to remove.
        /// </summary>
        public async Task<ArticleAppFileDeleteResponse> DeleteArticleAppFileAsync(int articleId, int appFileId)
        {
            return await _dataService.ArticleAppFileDeleteAsync(new ArticleAppFileDeleteRequest()
            {
                ArticleId = articleId,
                AppFileId = appFileId
            }
            );
        }
        #endregion

        #region nomenclatureAppFiles

        /// <summary>
        /// Same as GetArticleAppFileSearchAsync, scoped to one nomenclature through a required
        /// nomenclatureId.
        /// </summary>
        public async Task<NomenclatureAppFileSearchResponse> GetNomenclatureAppFileSearchAsync(int nomenclatureId, string? textFilter, PaginationRequest? pagination)
        {

            var req = new NomenclatureAppFileSearchRequest()
            {
                NomenclatureId = nomenclatureId,
                TextFilter = textFilter,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };
            return await _dataService.NomenclatureAppFileSearchAsync(req);
        }


        /// <summary>
        /// As with the article variant, a null response still reaches the mapper as a null source
        /// instead of short-circuiting to null.
        /// </summary>
        public async Task<BNomenclatureAppFileToEdit> GetNomenclatureAppFileForEditAsync(int nomenclatureId, int appFileId)
        {
            var resp = await _dataService.NomenclatureAppFileGetForEditAsync(new NomenclatureAppFileGetForEditRequest()
            {
                NomenclatureId = nomenclatureId,
                AppFileId = appFileId
            }
                );
            return _mapper.Map<BNomenclatureAppFileToEdit>(resp?.ItemToEdit);
        }
        /// <summary>
        /// Maps BNomenclatureAppFileToEdit to its DTO and sends it.
        /// </summary>
        public async Task<NomenclatureAppFileSaveResponse> SaveNomenclatureAppFileAsync(BNomenclatureAppFileToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<Vellevex.ERP.Model.DTO.NomenclatureAppFileToEdit>(itemToEdit);
            return await _dataService.NomenclatureAppFileSaveAsync(new NomenclatureAppFileSaveRequest()
            {
                ItemToSave = itemToSave
            }
                );

        }
        /// <summary>
        /// Needs both the nomenclature id and the file id to name the link to delete.
        /// </summary>
        public async Task<NomenclatureAppFileDeleteResponse> DeleteNomenclatureAppFileAsync(int nomenclatureId, int appFileId)
        {
            return await _dataService.NomenclatureAppFileDeleteAsync(new NomenclatureAppFileDeleteRequest()
            {
                NomenclatureId = nomenclatureId,
                AppFileId = appFileId
            }
            );
        }
        #endregion

        #region articlesCategories

        /// <summary>
        /// Category search only takes a text filter, an active flag and paging. All three are
        /// optional and forwarded unchanged.
        /// </summary>
        public async Task<ArticleCategoriesSearchResponse> ArticleCategoriesSearchAsync(string? textFilter, bool? isActive, PaginationRequest? pagination)
        {
            var req = new ArticleCategoriesSearchRequest()
            {
                TextFilter = textFilter,
                IsActive = isActive,

                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };
            return await _dataService.ArticleCategoriesSearchAsync(req);
        }

        /// <summary>
        /// A null response returns null. Otherwise ItemToEdit is mapped to BArticleCategoryToEdit.
        /// </summary>
        public async Task<BArticleCategoryToEdit> ArticleCategoryGetForEditAsync(int? articleCategoryId)
        {
            var response = await _dataService.ArticleCategoryGetForEditAsync(new ArticleCategoryGetForEditRequest() { Id = articleCategoryId });
            if (response != null)
                return _mapper.Map<BArticleCategoryToEdit>(response.ItemToEdit);
            else
                return null;
        }
        /// <summary>
        /// Converts the category model to the DTO ArticleCategoryToEdit before sending.
        /// </summary>
        public async Task<ArticleCategorySaveResponse> ArticleCategorySaveAsync(BArticleCategoryToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<Vellevex.ERP.Model.DTO.ArticleCategoryToEdit>(itemToEdit);
            return await _dataService.ArticleCategorySaveAsync(new ArticleCategorySaveRequest() { ItemToSave = itemToSave });
        }
        /// <summary>
        /// The parameter idToDelete fills ItemIdToDelete, and the response is returned unchanged.
        /// </summary>
        public async Task<ArticleCategoryDeleteResponse> ArticleCategoryDeleteAsync(int idToDelete)
        {
            return await _dataService.ArticleCategoryDeleteAsync(new ArticleCategoryDeleteRequest() { ItemIdToDelete = idToDelete });
        }
        #endregion

        #region generalAppFiles

        /// <summary>
        /// Searches files that are not tied to an article or nomenclature, so only a text filter
        /// and paging are sent.
        /// </summary>
        public async Task<GeneralAppFileSearchResponse> GetGeneralAppFileSearchAsync(string? textFilter, PaginationRequest? pagination)
        {
            var req = new GeneralAppFileSearchRequest()
            {
                TextFilter = textFilter,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection
            };
            return await _dataService.GeneralAppFileSearchAsync(req);
        }
        /// <summary>
        /// The file is identified by appFileId alone. A null response passes null to the mapper, as
        /// in the other file loads.
        /// </summary>
        public async Task<BGeneralAppFileToEdit> GetGeneralAppFileForEditAsync(int appFileId)
        {
            var resp = await _dataService.GeneralAppFileGetForEditAsync(new GeneralAppFileGetForEditRequest() { AppFileId = appFileId });
            return _mapper.Map<BGeneralAppFileToEdit>(resp?.ItemToEdit);
        }
        /// <summary>
        /// Maps BGeneralAppFileToEdit to its DTO and sends it.
        /// </summary>
        public async Task<GeneralAppFileSaveResponse> SaveGeneralAppFileAsync(BGeneralAppFileToEdit itemToEdit)
        {
            var itemToSave = _mapper.Map<Vellevex.ERP.Model.DTO.GeneralAppFileToEdit>(itemToEdit);
            return await _dataService.GeneralAppFileSaveAsync(new GeneralAppFileSaveRequest() { ItemToSave = itemToSave });
        }
        /// <summary>
        /// Deletes by file id and returns the response as received.
        /// </summary>
        public async Task<GeneralAppFileDeleteResponse> DeleteGeneralAppFileAsync(int appFileId)
        {
            return await _dataService.GeneralAppFileDeleteAsync(new GeneralAppFileDeleteRequest() { AppFileId = appFileId });
        }
        #endregion

        #region Documents

        /// <summary>
        /// kitIds defaults to null, so callers can print codes for articles alone. articleIds has
        /// no default value and is forwarded without a null check.
        /// </summary>
        public async Task<Vellevex.ERP.Model.Service.Document.BarCodePrintResponse> BarCodePrintAsync(int[] articleIds, int[] kitIds = null)
        {
            return await _dataService.BarCodePrintAsync(new Vellevex.ERP.Model.Service.Document.BarCodePrintRequest() { ArticleIds = articleIds, KitIds = kitIds });
        }


        #endregion

        #region Customers


        /// <summary>
        /// Every parameter is optional, so a call with no arguments sends an unfiltered, unpaged
        /// search. This is the only search here that also forwards pagination.BeginsWith. The
        /// customerIds argument fills the request's CustomersIds.
        /// </summary>
        public async Task<CustomersSearchResponse> CustomerSearchAsync(string? textFilter = null, bool? isActive = null, int[]? customerIds = null, int[]? categoriesIds = null, PaginationRequest? pagination = null)
        {
            var req = new CustomersSearchRequest()
            {
                TextFilter = textFilter,
                IsActive = isActive,

                CustomersIds = customerIds,
                CategoriesIds = categoriesIds,


                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection,
                BeginsWith = pagination?.BeginsWith,
            };
            // The customer search response is returned unchanged.
            return await _dataService.CustomersSearchAsync(req);
        }


        #endregion
    }
}
