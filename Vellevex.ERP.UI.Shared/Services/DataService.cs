/*
 * Gives the UI one typed method per server operation, grouped by business area, and sends every
 * call through a single ApiHttpClient. Almost every method passes its request object and a route
 * to client.ExecuteAsync and returns the awaited response unchanged. The route comes from
 * Routes.GetFullRoute, which receives a service group key such as "article" or "document" and an
 * action path such as "kit/save". AppFileDownloadStreamAsync is the one method that inspects the
 * reply: it copies a raw HttpResponseMessage body into a rewound MemoryStream. AuthenticateAsync
 * and LogoutAsync forward to dedicated client methods, and CheckForUpdateAsync builds its own
 * request from two strings. The class keeps no state besides the client and enforces no order
 * between calls.
 */
using System;
using System.Threading.Tasks;
using Vellevex.ERP.Model.Service;
using Vellevex.ERP.Model.Constants;
using System.Net.Http;
using System.IO;
using Vellevex.ERP.Model.Service.Security;
using Vellevex.ERP.Model.Service.Article;
using Vellevex.ERP.Model.Service.AppFile;
using Vellevex.ERP.Model.Service.Customer;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.Model.Service.Evenement;
using Vellevex.ERP.Model.Service.Settings;
using Vellevex.ERP.Model.Service.PrintSetting;
using Vellevex.ERP.Model.Service.Staff;
using Vellevex.ERP.Model.Service.Vehicle;

namespace Vellevex.ERP.UI.Shared.Services
{
    /// <summary>
    /// Implements IDataService as a set of thin adapters. Adding a server action here takes a
    /// request type, a response type, an interface member and a method that names the matching
    /// group key and path. This class does no serialization, status handling or authentication work
    /// of its own. Whatever of that applies happens outside it, in ApiHttpClient or beyond.
    /// </summary>
    public class DataService : IDataService
    {
        #region members

        /// <summary>
        /// The only field. It is set once in the constructor and used by every method. Because the
        /// class stores nothing else, any session or token state involved in a call sits behind
        /// this client. Concurrent calls from different screens all share this one instance.
        /// </summary>
        private readonly ApiHttpClient client;

        #endregion

        #region constructors

        /// <summary>
        /// Stores the given client without checking it. A null argument is accepted here and fails
        /// only later, with a NullReferenceException, the first time any method calls through the
        /// field.
        /// </summary>
        public DataService(ApiHttpClient httpClient)
        {
            client = httpClient;
        }

        #endregion

        #region App File

        /// <summary>
        /// Searches app file records through the "appfile" group. Like the other one-line wrappers,
        /// it awaits ExecuteAsync and returns its result untouched. A null response, an error
        /// response or an exception therefore reaches the caller exactly as ExecuteAsync produces
        /// it.
        /// </summary>
        public async Task<AppFileSearchResponse> AppFileSearchAsync(AppFileSearchRequest req)
        {
            return await client.ExecuteAsync<AppFileSearchRequest, AppFileSearchResponse>(Routes.GetFullRoute("appfile", "appfile/search"), req);
        }


        /// <summary>
        /// First of the blob file wrappers in this region: create, add chunk, check hash and save
        /// uploaded file. Each is an independent single request. Nothing here links them or checks
        /// their order, so a caller uploading in pieces must sequence the calls itself and carry
        /// any identifiers from one response into the next request.
        /// </summary>
        public async Task<CreateBlobFileResponse> CreateBlobFileAsync(CreateBlobFileRequest req)
        {
            return await client.ExecuteAsync<CreateBlobFileRequest, CreateBlobFileResponse>(Routes.GetFullRoute("appfile", "appfile/createblobfile"), req);
        }


        /// <summary>
        /// Sends exactly one request to "appfile/addblobfilechunk" per call. The chunk content
        /// travels inside the request object, which this method neither splits nor validates.
        /// Sending a file in many pieces means calling it once per piece, from the caller's own
        /// loop.
        /// </summary>
        public async Task<AddBlobFileChunkResponse> AddBlobFileChunkAsync(AddBlobFileChunkRequest req)
        {
            return await client.ExecuteAsync<AddBlobFileChunkRequest, AddBlobFileChunkResponse>(Routes.GetFullRoute("appfile", "appfile/addblobfilechunk"), req);
        }


        /// <summary>
        /// No hash is computed in this class. Whatever the request object carries is sent as the
        /// caller filled it, and the verdict comes back only in the returned response.
        /// </summary>
        public async Task<CheckBlobFileHashResponse> CheckBlobFileHashAsync(CheckBlobFileHashRequest req)
        {
            return await client.ExecuteAsync<CheckBlobFileHashRequest, CheckBlobFileHashResponse>(Routes.GetFullRoute("appfile", "appfile/checkblobfilehash"), req);
        }


        /// <summary>
        /// Routes to "appfile/saveuploadedfile". The response object is returned as received, so
        /// the caller must inspect it to learn the outcome. No exception is raised here for a
        /// negative result.
        /// </summary>
        public async Task<SaveUploadedFileResponse> SaveUploadedFileAsync(SaveUploadedFileRequest req)
        {
            return await client.ExecuteAsync<SaveUploadedFileRequest, SaveUploadedFileResponse>(Routes.GetFullRoute("appfile", "appfile/saveuploadedfile"), req);
        }


        /// <summary>
        /// Typed download. It returns an AppFileDownloadResponse, whereas
        /// AppFileDownloadStreamAsync below uses another path and yields raw bytes. Both take the
        /// same AppFileDownloadRequest type, so one request object can drive either call.
        /// </summary>
        public async Task<AppFileDownloadResponse> AppFileDownloadAsync(AppFileDownloadRequest req)
        {
            return await client.ExecuteAsync<AppFileDownloadRequest, AppFileDownloadResponse>(Routes.GetFullRoute("appfile", "appfile/download"), req);
        }


        /// <summary>
        /// Fetches file content as a seekable in-memory stream. Passing HttpResponseMessage as the
        /// response type makes ExecuteAsync hand back the raw reply instead of a deserialized
        /// object. The method returns null when that reply is null or not successful, so callers
        /// must check for null before reading. The stream is a new MemoryStream that the caller
        /// owns and should dispose.
        /// </summary>
        public async Task<Stream> AppFileDownloadStreamAsync(AppFileDownloadRequest req)
        {
            // The path here is "appfile/downloadstream", not the "appfile/download" used by the
            // typed download above. Only the raw reply, checked below, decides what the caller
            // receives.
            HttpResponseMessage httpResp = await client.ExecuteAsync<AppFileDownloadRequest, HttpResponseMessage>(Routes.GetFullRoute("appfile", "appfile/downloadstream"), req);

            // IsSuccessStatusCode is true only for status codes 200 to 299. A 404 or 500 reply
            // therefore falls through to the null return instead of raising an exception in this
            // method.
            if (httpResp != null && httpResp.IsSuccessStatusCode)
            {
                // Buffers the whole body before anything is returned. A file of N bytes briefly
                // occupies N bytes in this array and at least N more in the MemoryStream, so large
                // files are held fully in memory twice until the array is released.
                byte[] data = await httpResp.Content.ReadAsByteArrayAsync();
                // An empty body yields an empty array, not null. A zero-length file therefore
                // still returns a stream, one whose Length is 0.
                if (data != null)
                {
                    // The parameterless MemoryStream grows as data is written and stays writable
                    // and expandable for the caller. It is filled from the array in one Write
                    // call.
                    Stream stream = new MemoryStream();
                    stream.Write(data, 0, data.Length);
                    // After writing, Position sits at the end of the data: for a 2048-byte file it
                    // is 2048. Without this rewind, the caller's first Read would return 0 bytes.
                    // Setting it to 0 lets reading start at the first byte.
                    stream.Position = 0;
                    return stream;
                }
            }
            // Reached for a null reply, a non-success status or a null byte array. The return
            // value alone does not tell the caller which of these happened.
            return null;
        }


        /// <summary>
        /// Reads the state served under "appfile/getfiletodownloadstate" with a single request per
        /// call. This method does not loop or wait. Any repeat interval and any stop condition for
        /// polling belong to the caller.
        /// </summary>
        public async Task<PollGetFileToDownloadStateResponse> PollGetFileToDownloadStateAsync(PollGetFileToDownloadStateRequest req)
        {
            return await client.ExecuteAsync<PollGetFileToDownloadStateRequest, PollGetFileToDownloadStateResponse>(Routes.GetFullRoute("appfile", "appfile/getfiletodownloadstate"), req);
        }


        /// <summary>
        /// Fetches one blob chunk per call through the "appfile" group. Reading a whole file this
        /// way means calling it repeatedly and joining the pieces outside this class.
        /// </summary>
        public async Task<GetBlobFileChunkResponse> GetBlobFileChunkAsync(GetBlobFileChunkRequest req)
        {
            return await client.ExecuteAsync<GetBlobFileChunkRequest, GetBlobFileChunkResponse>(Routes.GetFullRoute("appfile", "appfile/getblobfilechunck"), req);
        }


        #endregion

        #region General App File

        /// <summary>
        /// General app files share the "appfile" group key with the blob operations above but use
        /// the "generalappfile/" path prefix. Search, get-for-edit, save and delete each map to one
        /// action path.
        /// </summary>
        public async Task<GeneralAppFileSearchResponse> GeneralAppFileSearchAsync(GeneralAppFileSearchRequest req)
        {
            return await client.ExecuteAsync<GeneralAppFileSearchRequest, GeneralAppFileSearchResponse>(Routes.GetFullRoute("appfile", "generalappfile/search"), req);
        }


        /// <summary>
        /// Get-for-edit wrappers throughout this class differ only in their types and path. What
        /// the request must contain and what comes back is defined entirely by the model types, not
        /// here.
        /// </summary>
        public async Task<GeneralAppFileGetForEditResponse> GeneralAppFileGetForEditAsync(GeneralAppFileGetForEditRequest req)
        {
            return await client.ExecuteAsync<GeneralAppFileGetForEditRequest, GeneralAppFileGetForEditResponse>(Routes.GetFullRoute("appfile", "generalappfile/getforedit"), req);
        }


        /// <summary>
        /// Save wrappers send their request exactly like searches. No retry is attempted here, so a
        /// failed save is reported once, through whatever ExecuteAsync returns or throws.
        /// </summary>
        public async Task<GeneralAppFileSaveResponse> GeneralAppFileSaveAsync(GeneralAppFileSaveRequest req)
        {
            return await client.ExecuteAsync<GeneralAppFileSaveRequest, GeneralAppFileSaveResponse>(Routes.GetFullRoute("appfile", "generalappfile/save"), req);
        }


        /// <summary>
        /// Delete wrappers pass the request through unchanged. Any confirmation step must happen in
        /// the UI before this call, because the request goes out as soon as the method runs.
        /// </summary>
        public async Task<GeneralAppFileDeleteResponse> GeneralAppFileDeleteAsync(GeneralAppFileDeleteRequest req)
        {
            return await client.ExecuteAsync<GeneralAppFileDeleteRequest, GeneralAppFileDeleteResponse>(Routes.GetFullRoute("appfile", "generalappfile/delete"), req);
        }

        #endregion

        #region Articles

        /// <summary>
        /// Article region. Every wrapper from here through the reservations uses the "article"
        /// group key. The path prefix names the entity: article, nomenclature,
        /// nomenclaturesimulation, kit, movement or reservation.
        /// </summary>
        public async Task<ArticleSearchResponse> ArticlesSearchAsync(ArticleSearchRequest req)
        {
            return await client.ExecuteAsync<ArticleSearchRequest, ArticleSearchResponse>(Routes.GetFullRoute("article", "article/search"), req);
        }


        public async Task<ArticleGetForEditResponse> ArticleGetForEditAsync(ArticleGetForEditRequest req)
        {
            return await client.ExecuteAsync<ArticleGetForEditRequest, ArticleGetForEditResponse>(Routes.GetFullRoute("article", "article/getforedit"), req);
        }


        /// <summary>
        /// Like the other saves, this returns ArticleSaveResponse without looking at it. Any
        /// validation errors the server reports must be read from that response by the caller.
        /// </summary>
        public async Task<ArticleSaveResponse> ArticleSaveAsync(ArticleSaveRequest req)
        {
            return await client.ExecuteAsync<ArticleSaveRequest, ArticleSaveResponse>(Routes.GetFullRoute("article", "article/save"), req);
        }


        public async Task<ArticleDeleteResponse> ArticleDeleteAsync(ArticleDeleteRequest req)
        {
            return await client.ExecuteAsync<ArticleDeleteRequest, ArticleDeleteResponse>(Routes.GetFullRoute("article", "article/delete"), req);
        }


        /// <summary>
        /// Nomenclatures share the "article" group. The group key decides where Routes.GetFullRoute
        /// points, so moving a path to another group key would send the request to a different
        /// address.
        /// </summary>
        public async Task<NomenclatureSearchResponse> NomenclaturesSearchAsync(NomenclatureSearchRequest req)
        {
            return await client.ExecuteAsync<NomenclatureSearchRequest, NomenclatureSearchResponse>(Routes.GetFullRoute("article", "nomenclature/search"), req);
        }


        public async Task<NomenclatureGetForEditResponse> NomenclatureGetForEditAsync(NomenclatureGetForEditRequest req)
        {
            return await client.ExecuteAsync<NomenclatureGetForEditRequest, NomenclatureGetForEditResponse>(Routes.GetFullRoute("article", "nomenclature/getforedit"), req);
        }


        /// <summary>
        /// Reads the "nomenclature/getarticles" action. It is a separate round trip from
        /// NomenclatureGetForEditAsync, so a screen needing both issues two requests.
        /// </summary>
        public async Task<NomenclatureGetArticlesResponse> NomenclatureGetArticlesAsync(NomenclatureGetArticlesRequest req)
        {
            return await client.ExecuteAsync<NomenclatureGetArticlesRequest, NomenclatureGetArticlesResponse>(Routes.GetFullRoute("article", "nomenclature/getarticles"), req);
        }


        /// <summary>
        /// Reads the "nomenclature/getstaffprofiles" action with its own request and response
        /// types. It is also independent of the get-for-edit call above.
        /// </summary>
        public async Task<NomenclatureGetStaffProfilesResponse> NomenclatureGetStaffProfilesAsync(NomenclatureGetStaffProfilesRequest req)
        {
            return await client.ExecuteAsync<NomenclatureGetStaffProfilesRequest, NomenclatureGetStaffProfilesResponse>(Routes.GetFullRoute("article", "nomenclature/getstaffprofiles"), req);
        }


        public async Task<NomenclatureSaveResponse> NomenclatureSaveAsync(NomenclatureSaveRequest req)
        {
            return await client.ExecuteAsync<NomenclatureSaveRequest, NomenclatureSaveResponse>(Routes.GetFullRoute("article", "nomenclature/save"), req);
        }


        public async Task<NomenclatureDeleteResponse> NomenclatureDeleteAsync(NomenclatureDeleteRequest req)
        {
            return await client.ExecuteAsync<NomenclatureDeleteRequest, NomenclatureDeleteResponse>(Routes.GetFullRoute("article", "nomenclature/delete"), req);
        }


        /// <summary>
        /// Nomenclature simulation wrappers use the "nomenclaturesimulation/" prefix within the
        /// "article" group. NomenclatureSimulationSetKitAsync, in the documents region further
        /// down, uses the same prefix under the "document" group key instead.
        /// </summary>
        public async Task<NomenclatureSimulationGetForEditResponse> NomenclatureSimulationGetForEditAsync(NomenclatureSimulationGetForEditRequest req)
        {
            return await client.ExecuteAsync<NomenclatureSimulationGetForEditRequest, NomenclatureSimulationGetForEditResponse>(Routes.GetFullRoute("article", "nomenclaturesimulation/getforedit"), req);
        }


        public async Task<NomenclatureSimulationSaveResponse> NomenclatureSimulationSaveAsync(NomenclatureSimulationSaveRequest req)
        {
            return await client.ExecuteAsync<NomenclatureSimulationSaveRequest, NomenclatureSimulationSaveResponse>(Routes.GetFullRoute("article", "nomenclaturesimulation/save"), req);
        }


        /// <summary>
        /// Kit usage is saved through its own path, "nomenclaturesimulation/savekitusage", separate
        /// from the general simulation save just above. Each call sends only what its own request
        /// type holds.
        /// </summary>
        public async Task<NomenclatureSimulationSaveKitUsageResponse> NomenclatureSimulationSaveKitUsageAsync(NomenclatureSimulationSaveKitUsageRequest req)
        {
            return await client.ExecuteAsync<NomenclatureSimulationSaveKitUsageRequest, NomenclatureSimulationSaveKitUsageResponse>(Routes.GetFullRoute("article", "nomenclaturesimulation/savekitusage"), req);
        }


        /// <summary>
        /// Searches margins across simulations under the "nomenclaturesimulation/marginssearch"
        /// path. It returns its own response type, which is not shared with the other simulation
        /// calls.
        /// </summary>
        public async Task<NomenclaturesSimulationsMarginsSearchResponse> NomenclaturesSimulationsMarginsSearchAsync(NomenclaturesSimulationsMarginsSearchRequest req)
        {
            return await client.ExecuteAsync<NomenclaturesSimulationsMarginsSearchRequest, NomenclaturesSimulationsMarginsSearchResponse>(Routes.GetFullRoute("article", "nomenclaturesimulation/marginssearch"), req);
        }


        /// <summary>
        /// Kit wrappers use the "article" group with the "kit/" prefix, one path each for search,
        /// get-for-edit, save and delete.
        /// </summary>
        public async Task<KitSearchResponse> KitsSearchAsync(KitSearchRequest req)
        {
            return await client.ExecuteAsync<KitSearchRequest, KitSearchResponse>(Routes.GetFullRoute("article", "kit/search"), req);
        }


        public async Task<KitGetForEditResponse> KitGetForEditAsync(KitGetForEditRequest req)
        {
            return await client.ExecuteAsync<KitGetForEditRequest, KitGetForEditResponse>(Routes.GetFullRoute("article", "kit/getforedit"), req);
        }


        public async Task<KitSaveResponse> KitSaveAsync(KitSaveRequest req)
        {
            return await client.ExecuteAsync<KitSaveRequest, KitSaveResponse>(Routes.GetFullRoute("article", "kit/save"), req);
        }


        public async Task<KitDeleteResponse> KitDeleteAsync(KitDeleteRequest req)
        {
            return await client.ExecuteAsync<KitDeleteRequest, KitDeleteResponse>(Routes.GetFullRoute("article", "kit/delete"), req);
        }


        /// <summary>
        /// Movement wrappers follow the same four-action pattern under "movement/" in the "article"
        /// group.
        /// </summary>
        public async Task<MovementSearchResponse> MovementsSearchAsync(MovementSearchRequest req)
        {
            return await client.ExecuteAsync<MovementSearchRequest, MovementSearchResponse>(Routes.GetFullRoute("article", "movement/search"), req);
        }


        public async Task<MovementGetForEditResponse> MovementGetForEditAsync(MovementGetForEditRequest req)
        {
            return await client.ExecuteAsync<MovementGetForEditRequest, MovementGetForEditResponse>(Routes.GetFullRoute("article", "movement/getforedit"), req);
        }


        public async Task<MovementSaveResponse> MovementSaveAsync(MovementSaveRequest req)
        {
            return await client.ExecuteAsync<MovementSaveRequest, MovementSaveResponse>(Routes.GetFullRoute("article", "movement/save"), req);
        }


        public async Task<MovementDeleteResponse> MovementDeleteAsync(MovementDeleteRequest req)
        {
            return await client.ExecuteAsync<MovementDeleteRequest, MovementDeleteResponse>(Routes.GetFullRoute("article", "movement/delete"), req);
        }


        /// <summary>
        /// Reservation calls split into a plain search, an equipment search and two conflict
        /// queries. Each is a separate round trip, so a screen that needs reservations and their
        /// conflicts issues several requests.
        /// </summary>
        public async Task<ReservationSearchResponse> ReservationsSearchAsync(ReservationSearchRequest req)
        {
            return await client.ExecuteAsync<ReservationSearchRequest, ReservationSearchResponse>(Routes.GetFullRoute("article", "reservation/search"), req);
        }


        public async Task<EquipmentReservationSearchResponse> EquipmentReservationsSearchAsync(EquipmentReservationSearchRequest req)
        {
            return await client.ExecuteAsync<EquipmentReservationSearchRequest, EquipmentReservationSearchResponse>(Routes.GetFullRoute("article", "reservation/equipmentsearch"), req);
        }


        /// <summary>
        /// Conflict search and detailed conflict retrieval use different paths and response types.
        /// The detailed call is independent and does not reuse results from this one.
        /// </summary>
        public async Task<ReservationsSearchConflictsResponse> ReservationsSearchConflictsAsync(ReservationsSearchConflictsRequest req)
        {
            return await client.ExecuteAsync<ReservationsSearchConflictsRequest, ReservationsSearchConflictsResponse>(Routes.GetFullRoute("article", "reservation/searchconflicts"), req);
        }


        public async Task<ReservationsGetDetailledConflictsResponse> ReservationsGetDetailledConflictsAsync(ReservationsGetDetailledConflictsRequest req)
        {
            return await client.ExecuteAsync<ReservationsGetDetailledConflictsRequest, ReservationsGetDetailledConflictsResponse>(Routes.GetFullRoute("article", "reservation/getdetailledconflicts"), req);
        }


        /// <summary>
        /// Reservation get-for-edit, save and delete follow the usual pattern under the
        /// "reservation/" prefix in the "article" group.
        /// </summary>
        public async Task<ReservationGetForEditResponse> ReservationGetForEditAsync(ReservationGetForEditRequest req)
        {
            return await client.ExecuteAsync<ReservationGetForEditRequest, ReservationGetForEditResponse>(Routes.GetFullRoute("article", "reservation/getforedit"), req);
        }


        public async Task<ReservationSaveResponse> ReservationSaveAsync(ReservationSaveRequest req)
        {
            return await client.ExecuteAsync<ReservationSaveRequest, ReservationSaveResponse>(Routes.GetFullRoute("article", "reservation/save"), req);
        }


        public async Task<ReservationDeleteResponse> ReservationDeleteAsync(ReservationDeleteRequest req)
        {
            return await client.ExecuteAsync<ReservationDeleteRequest, ReservationDeleteResponse>(Routes.GetFullRoute("article", "reservation/delete"), req);
        }


        #endregion

        #region Article Files

        /// <summary>
        /// Article and nomenclature attachments live in the "article" group under the
        /// "articleappfile/" and "nomenclatureappfile/" prefixes. They are separate from the
        /// general files routed through the "appfile" group.
        /// </summary>
        public async Task<ArticleAppFileSearchResponse> ArticleAppFileSearchAsync(ArticleAppFileSearchRequest req)
        {
            return await client.ExecuteAsync<ArticleAppFileSearchRequest, ArticleAppFileSearchResponse>(Routes.GetFullRoute("article", "articleappfile/search"), req);
        }


        public async Task<ArticleAppFileGetForEditResponse> ArticleAppFileGetForEditAsync(ArticleAppFileGetForEditRequest req)
        {
            return await client.ExecuteAsync<ArticleAppFileGetForEditRequest, ArticleAppFileGetForEditResponse>(Routes.GetFullRoute("article", "articleappfile/getforedit"), req);
        }


        public async Task<ArticleAppFileSaveResponse> ArticleAppFileSaveAsync(ArticleAppFileSaveRequest req)
        {
            return await client.ExecuteAsync<ArticleAppFileSaveRequest, ArticleAppFileSaveResponse>(Routes.GetFullRoute("article", "articleappfile/save"), req);
        }


        public async Task<ArticleAppFileDeleteResponse> ArticleAppFileDeleteAsync(ArticleAppFileDeleteRequest req)
        {
            return await client.ExecuteAsync<ArticleAppFileDeleteRequest, ArticleAppFileDeleteResponse>(Routes.GetFullRoute("article", "articleappfile/delete"), req);
        }


        /// <summary>
        /// Nomenclature attachment wrappers mirror the article ones above, with their own request
        /// and response types, so the two kinds of attachment cannot be mixed up at compile time.
        /// </summary>
        public async Task<NomenclatureAppFileSearchResponse> NomenclatureAppFileSearchAsync(NomenclatureAppFileSearchRequest req)
        {
            return await client.ExecuteAsync<NomenclatureAppFileSearchRequest, NomenclatureAppFileSearchResponse>(Routes.GetFullRoute("article", "nomenclatureappfile/search"), req);
        }


        public async Task<NomenclatureAppFileGetForEditResponse> NomenclatureAppFileGetForEditAsync(NomenclatureAppFileGetForEditRequest req)
        {
            return await client.ExecuteAsync<NomenclatureAppFileGetForEditRequest, NomenclatureAppFileGetForEditResponse>(Routes.GetFullRoute("article", "nomenclatureappfile/getforedit"), req);
        }


        public async Task<NomenclatureAppFileSaveResponse> NomenclatureAppFileSaveAsync(NomenclatureAppFileSaveRequest req)
        {
            return await client.ExecuteAsync<NomenclatureAppFileSaveRequest, NomenclatureAppFileSaveResponse>(Routes.GetFullRoute("article", "nomenclatureappfile/save"), req);
        }


        public async Task<NomenclatureAppFileDeleteResponse> NomenclatureAppFileDeleteAsync(NomenclatureAppFileDeleteRequest req)
        {
            return await client.ExecuteAsync<NomenclatureAppFileDeleteRequest, NomenclatureAppFileDeleteResponse>(Routes.GetFullRoute("article", "nomenclatureappfile/delete"), req);
        }


        #endregion


        #region Article Categories

        /// <summary>
        /// Article categories use the "articlecategory/" prefix in the "article" group. Note that
        /// the search path is singular even though the method name is plural.
        /// </summary>
        public async Task<ArticleCategoriesSearchResponse> ArticleCategoriesSearchAsync(ArticleCategoriesSearchRequest req)
        {
            return await client.ExecuteAsync<ArticleCategoriesSearchRequest, ArticleCategoriesSearchResponse>(Routes.GetFullRoute("article", "articlecategory/search"), req);
        }


        public async Task<ArticleCategoryGetForEditResponse> ArticleCategoryGetForEditAsync(ArticleCategoryGetForEditRequest req)
        {
            return await client.ExecuteAsync<ArticleCategoryGetForEditRequest, ArticleCategoryGetForEditResponse>(Routes.GetFullRoute("article", "articlecategory/getforedit"), req);
        }


        public async Task<ArticleCategorySaveResponse> ArticleCategorySaveAsync(ArticleCategorySaveRequest req)
        {
            return await client.ExecuteAsync<ArticleCategorySaveRequest, ArticleCategorySaveResponse>(Routes.GetFullRoute("article", "articlecategory/save"), req);
        }


        public async Task<ArticleCategoryDeleteResponse> ArticleCategoryDeleteAsync(ArticleCategoryDeleteRequest req)
        {
            return await client.ExecuteAsync<ArticleCategoryDeleteRequest, ArticleCategoryDeleteResponse>(Routes.GetFullRoute("article", "articlecategory/delete"), req);
        }


        #endregion


        #region Customers


        /// <summary>
        /// Customer region. This region and the address, contact, customer file and customer
        /// category regions that follow all use the "customer" group key.
        /// </summary>
        public async Task<CustomersSearchResponse> CustomersSearchAsync(CustomersSearchRequest req)
        {
            return await client.ExecuteAsync<CustomersSearchRequest, CustomersSearchResponse>(Routes.GetFullRoute("customer", "customer/search"), req);
        }

        public async Task<CustomerGetForEditResponse> CustomerGetForEditAsync(CustomerGetForEditRequest req)
        {
            return await client.ExecuteAsync<CustomerGetForEditRequest, CustomerGetForEditResponse>(Routes.GetFullRoute("customer", "customer/getforedit"), req);
        }


        public async Task<CustomerSaveResponse> CustomerSaveAsync(CustomerSaveRequest req)
        {
            return await client.ExecuteAsync<CustomerSaveRequest, CustomerSaveResponse>(Routes.GetFullRoute("customer", "customer/save"), req);
        }


        public async Task<CustomerDeleteResponse> CustomerDeleteAsync(CustomerDeleteRequest req)
        {
            return await client.ExecuteAsync<CustomerDeleteRequest, CustomerDeleteResponse>(Routes.GetFullRoute("customer", "customer/delete"), req);
        }

        #endregion

        #region Addresses


        /// <summary>
        /// Address wrappers use the "address/" prefix in the "customer" group.
        /// </summary>
        public async Task<AddressesSearchResponse> AddressesSearchAsync(AddressesSearchRequest req)
        {
            return await client.ExecuteAsync<AddressesSearchRequest, AddressesSearchResponse>(Routes.GetFullRoute("customer", "address/search"), req);
        }

        public async Task<AddressGetForEditResponse> AddressGetForEditAsync(AddressGetForEditRequest req)
        {
            return await client.ExecuteAsync<AddressGetForEditRequest, AddressGetForEditResponse>(Routes.GetFullRoute("customer", "address/getforedit"), req);
        }


        public async Task<AddressSaveResponse> AddressSaveAsync(AddressSaveRequest req)
        {
            return await client.ExecuteAsync<AddressSaveRequest, AddressSaveResponse>(Routes.GetFullRoute("customer", "address/save"), req);
        }

        /// <summary>
        /// Setting a customer's default address has its own path, "address/updatecustomerdefault",
        /// with its own request and response types. It is therefore a separate call from
        /// AddressSaveAsync, and saving an address does not go through it.
        /// </summary>
        public async Task<AddressUpdateCustomerDefaultResponse> AddressUpdateCustomerDefaultAsync(AddressUpdateCustomerDefaultRequest req)
        {
            return await client.ExecuteAsync<AddressUpdateCustomerDefaultRequest, AddressUpdateCustomerDefaultResponse>(Routes.GetFullRoute("customer", "address/updatecustomerdefault"), req);
        }


        public async Task<AddressDeleteResponse> AddressDeleteAsync(AddressDeleteRequest req)
        {
            return await client.ExecuteAsync<AddressDeleteRequest, AddressDeleteResponse>(Routes.GetFullRoute("customer", "address/delete"), req);
        }

        #endregion

        #region Contacts


        /// <summary>
        /// Contact wrappers use the "contact/" prefix and the same four actions as the other
        /// customer entities.
        /// </summary>
        public async Task<ContactsSearchResponse> ContactsSearchAsync(ContactsSearchRequest req)
        {
            return await client.ExecuteAsync<ContactsSearchRequest, ContactsSearchResponse>(Routes.GetFullRoute("customer", "contact/search"), req);
        }

        public async Task<ContactGetForEditResponse> ContactGetForEditAsync(ContactGetForEditRequest req)
        {
            return await client.ExecuteAsync<ContactGetForEditRequest, ContactGetForEditResponse>(Routes.GetFullRoute("customer", "contact/getforedit"), req);
        }


        public async Task<ContactSaveResponse> ContactSaveAsync(ContactSaveRequest req)
        {
            return await client.ExecuteAsync<ContactSaveRequest, ContactSaveResponse>(Routes.GetFullRoute("customer", "contact/save"), req);
        }


        public async Task<ContactDeleteResponse> ContactDeleteAsync(ContactDeleteRequest req)
        {
            return await client.ExecuteAsync<ContactDeleteRequest, ContactDeleteResponse>(Routes.GetFullRoute("customer", "contact/delete"), req);
        }

        #endregion

        #region Customer Files

        /// <summary>
        /// Customer attachments use "customerappfile/" in the "customer" group, parallel to the
        /// article attachment wrappers.
        /// </summary>
        public async Task<CustomerAppFileSearchResponse> CustomerAppFileSearchAsync(CustomerAppFileSearchRequest req)
        {
            return await client.ExecuteAsync<CustomerAppFileSearchRequest, CustomerAppFileSearchResponse>(Routes.GetFullRoute("customer", "customerappfile/search"), req);
        }


        public async Task<CustomerAppFileGetForEditResponse> CustomerAppFileGetForEditAsync(CustomerAppFileGetForEditRequest req)
        {
            return await client.ExecuteAsync<CustomerAppFileGetForEditRequest, CustomerAppFileGetForEditResponse>(Routes.GetFullRoute("customer", "customerappfile/getforedit"), req);
        }


        public async Task<CustomerAppFileSaveResponse> CustomerAppFileSaveAsync(CustomerAppFileSaveRequest req)
        {
            return await client.ExecuteAsync<CustomerAppFileSaveRequest, CustomerAppFileSaveResponse>(Routes.GetFullRoute("customer", "customerappfile/save"), req);
        }


        public async Task<CustomerAppFileDeleteResponse> CustomerAppFileDeleteAsync(CustomerAppFileDeleteRequest req)
        {
            return await client.ExecuteAsync<CustomerAppFileDeleteRequest, CustomerAppFileDeleteResponse>(Routes.GetFullRoute("customer", "customerappfile/delete"), req);
        }

        #endregion

        #region Customer Categories

        /// <summary>
        /// Customer categories follow the same pattern under "customercategory/".
        /// </summary>
        public async Task<CustomerCategoriesSearchResponse> CustomerCategoriesSearchAsync(CustomerCategoriesSearchRequest req)
        {
            return await client.ExecuteAsync<CustomerCategoriesSearchRequest, CustomerCategoriesSearchResponse>(Routes.GetFullRoute("customer", "customercategory/search"), req);
        }


        public async Task<CustomerCategoryGetForEditResponse> CustomerCategoryGetForEditAsync(CustomerCategoryGetForEditRequest req)
        {
            return await client.ExecuteAsync<CustomerCategoryGetForEditRequest, CustomerCategoryGetForEditResponse>(Routes.GetFullRoute("customer", "customercategory/getforedit"), req);
        }


        public async Task<CustomerCategorySaveResponse> CustomerCategorySaveAsync(CustomerCategorySaveRequest req)
        {
            return await client.ExecuteAsync<CustomerCategorySaveRequest, CustomerCategorySaveResponse>(Routes.GetFullRoute("customer", "customercategory/save"), req);
        }


        public async Task<CustomerCategoryDeleteResponse> CustomerCategoryDeleteAsync(CustomerCategoryDeleteRequest req)
        {
            return await client.ExecuteAsync<CustomerCategoryDeleteRequest, CustomerCategoryDeleteResponse>(Routes.GetFullRoute("customer", "customercategory/delete"), req);
        }

        #endregion

        #region Documents


        /// <summary>
        /// Quotation wrappers use the "document" group. Besides search, edit, save and delete,
        /// there are separate paths for reading and setting state, duplicating, conflict checks,
        /// print preview, generation and the production comment.
        /// </summary>
        public async Task<QuotationSearchResponse> QuotationsSearchAsync(QuotationSearchRequest req)
        {
            return await client.ExecuteAsync<QuotationSearchRequest, QuotationSearchResponse>(Routes.GetFullRoute("document", "quotation/search"), req);
        }


        /// <summary>
        /// Reading the state and setting it are separate paths, "quotation/getstate" and
        /// "quotation/setstate". Each is a single independent request.
        /// </summary>
        public async Task<QuotationGetStateResponse> QuotationGetStateAsync(QuotationGetStateRequest req)
        {
            return await client.ExecuteAsync<QuotationGetStateRequest, QuotationGetStateResponse>(Routes.GetFullRoute("document", "quotation/getstate"), req);
        }


        public async Task<QuotationSetStateResponse> QuotationSetStateAsync(QuotationSetStateRequest req)
        {
            return await client.ExecuteAsync<QuotationSetStateRequest, QuotationSetStateResponse>(Routes.GetFullRoute("document", "quotation/setstate"), req);
        }


        public async Task<QuotationGetForEditResponse> QuotationGetForEditAsync(QuotationGetForEditRequest req)
        {
            return await client.ExecuteAsync<QuotationGetForEditRequest, QuotationGetForEditResponse>(Routes.GetFullRoute("document", "quotation/getforedit"), req);
        }


        /// <summary>
        /// Reads from "quotation/getforduplicate" and returns QuotationGetForDuplicateResponse. It
        /// is independent of QuotationSaveAsync, and this class does not chain the two calls.
        /// </summary>
        public async Task<QuotationGetForDuplicateResponse> QuotationGetForDuplicateAsync(QuotationGetForDuplicateRequest req)
        {
            return await client.ExecuteAsync<QuotationGetForDuplicateRequest, QuotationGetForDuplicateResponse>(Routes.GetFullRoute("document", "quotation/getforduplicate"), req);
        }

        public async Task<QuotationSaveResponse> QuotationSaveAsync(QuotationSaveRequest req)
        {
            return await client.ExecuteAsync<QuotationSaveRequest, QuotationSaveResponse>(Routes.GetFullRoute("document", "quotation/save"), req);
        }


        public async Task<QuotationDeleteResponse> QuotationDeleteAsync(QuotationDeleteRequest req)
        {
            return await client.ExecuteAsync<QuotationDeleteRequest, QuotationDeleteResponse>(Routes.GetFullRoute("document", "quotation/delete"), req);
        }


        /// <summary>
        /// Applies a kit to a quotation line through "quotationline/setkit". This is the only path
        /// with the "quotationline/" prefix in this class.
        /// </summary>
        public async Task<QuotationLineSetKitResponse> QuotationLineSetKitAsync(QuotationLineSetKitRequest req)
        {
            return await client.ExecuteAsync<QuotationLineSetKitRequest, QuotationLineSetKitResponse>(Routes.GetFullRoute("document", "quotationline/setkit"), req);
        }


        /// <summary>
        /// Uses the "document" group key, while the other nomenclature simulation wrappers, in the
        /// articles region, use "article". Changing either group key would redirect the request.
        /// </summary>
        public async Task<NomenclatureSimulationSetKitResponse> NomenclatureSimulationSetKitAsync(NomenclatureSimulationSetKitRequest req)
        {
            return await client.ExecuteAsync<NomenclatureSimulationSetKitRequest, NomenclatureSimulationSetKitResponse>(Routes.GetFullRoute("document", "nomenclaturesimulation/setkit"), req);
        }


        /// <summary>
        /// Checks quotation conflicts through "quotation/checkconflicts". The method name keeps the
        /// underscore of its request and response types.
        /// </summary>
        public async Task<Quotation_CheckConflictsResponse> Quotation_CheckConflictsAsync(Quotation_CheckConflictsRequest req)
        {
            return await client.ExecuteAsync<Quotation_CheckConflictsRequest, Quotation_CheckConflictsResponse>(Routes.GetFullRoute("document", "quotation/checkconflicts"), req);
        }

        /// <summary>
        /// Print preview and generation use separate paths. Each returns its own response type,
        /// which this class does not inspect or transform.
        /// </summary>
        public async Task<QuotationPrintPreviewResponse> QuotationPrintPreviewAsync(QuotationPrintPreviewRequest req)
        {
            return await client.ExecuteAsync<QuotationPrintPreviewRequest, QuotationPrintPreviewResponse>(Routes.GetFullRoute("document", "quotation/printpreview"), req);
        }

        public async Task<QuotationGenerateResponse> QuotationGenerateAsync(QuotationGenerateRequest req)
        {
            return await client.ExecuteAsync<QuotationGenerateRequest, QuotationGenerateResponse>(Routes.GetFullRoute("document", "quotation/generate"), req);

        }

        /// <summary>
        /// Sets the production comment through "quotation/setproductioncomment", separately from a
        /// full QuotationSaveAsync.
        /// </summary>
        public async Task<QuotationSetProductionCommentResponse> QuotationSetProductionCommentAsync(QuotationSetProductionCommentRequest req)
        {
            return await client.ExecuteAsync<QuotationSetProductionCommentRequest, QuotationSetProductionCommentResponse>(Routes.GetFullRoute("document", "quotation/setproductioncomment"), req);
        }

        #endregion

        #region Documents Files

        /// <summary>
        /// Document file searches: article, nomenclature and general files are each searched
        /// through a "quotation/" path. Quotation-specific files have their own
        /// "quotationspecificappfile/" prefix with the full four actions.
        /// </summary>
        public async Task<QuotationArticleAppFilesSearchResponse> QuotationArticleAppFilesSearchAsync(QuotationArticleAppFilesSearchRequest req)
        {
            return await client.ExecuteAsync<QuotationArticleAppFilesSearchRequest, QuotationArticleAppFilesSearchResponse>(Routes.GetFullRoute("document", "quotation/articleappfilessearch"), req);
        }



        public async Task<QuotationNomenclatureAppFilesSearchResponse> QuotationNomenclatureAppFilesSearchAsync(QuotationNomenclatureAppFilesSearchRequest req)
        {
            return await client.ExecuteAsync<QuotationNomenclatureAppFilesSearchRequest, QuotationNomenclatureAppFilesSearchResponse>(Routes.GetFullRoute("document", "quotation/nomenclatureappfilessearch"), req);
        }


        public async Task<QuotationGeneralAppFilesSearchResponse> QuotationGeneralAppFilesSearchAsync(QuotationGeneralAppFilesSearchRequest req)
        {
            return await client.ExecuteAsync<QuotationGeneralAppFilesSearchRequest, QuotationGeneralAppFilesSearchResponse>(Routes.GetFullRoute("document", "quotation/generalappfilessearch"), req);
        }


        /// <summary>
        /// Quotation-specific file wrappers use search, get-for-edit, save and delete under
        /// "quotationspecificappfile/" in the "document" group.
        /// </summary>
        public async Task<QuotationSpecificAppFileSearchResponse> QuotationSpecificAppFileSearchAsync(QuotationSpecificAppFileSearchRequest req)
        {
            return await client.ExecuteAsync<QuotationSpecificAppFileSearchRequest, QuotationSpecificAppFileSearchResponse>(Routes.GetFullRoute("document", "quotationspecificappfile/search"), req);
        }


        public async Task<QuotationSpecificAppFileGetForEditResponse> QuotationSpecificAppFileGetForEditAsync(QuotationSpecificAppFileGetForEditRequest req)
        {
            return await client.ExecuteAsync<QuotationSpecificAppFileGetForEditRequest, QuotationSpecificAppFileGetForEditResponse>(Routes.GetFullRoute("document", "quotationspecificappfile/getforedit"), req);
        }


        public async Task<QuotationSpecificAppFileSaveResponse> QuotationSpecificAppFileSaveAsync(QuotationSpecificAppFileSaveRequest req)
        {
            return await client.ExecuteAsync<QuotationSpecificAppFileSaveRequest, QuotationSpecificAppFileSaveResponse>(Routes.GetFullRoute("document", "quotationspecificappfile/save"), req);
        }


        public async Task<QuotationSpecificAppFileDeleteResponse> QuotationSpecificAppFileDeleteAsync(QuotationSpecificAppFileDeleteRequest req)
        {
            return await client.ExecuteAsync<QuotationSpecificAppFileDeleteRequest, QuotationSpecificAppFileDeleteResponse>(Routes.GetFullRoute("document", "quotationspecificappfile/delete"), req);
        }

        #endregion

        #region Invoices


        /// <summary>
        /// Invoice wrappers use the "document" group with the "invoice/" prefix. The
        /// export-oriented search goes through a separate path, "invoice/searchtoexport".
        /// </summary>
        public async Task<InvoiceSearchResponse> InvoicesSearchAsync(InvoiceSearchRequest req)
        {
            return await client.ExecuteAsync<InvoiceSearchRequest, InvoiceSearchResponse>(Routes.GetFullRoute("document", "invoice/search"), req);
        }


        /// <summary>
        /// Returns InvoicesSearchToExportResponse rather than the plain InvoiceSearchResponse, so
        /// results from the two searches are different types.
        /// </summary>
        public async Task<InvoicesSearchToExportResponse> InvoicesSearchToExportAsync(InvoicesSearchToExportRequest req)
        {
            return await client.ExecuteAsync<InvoicesSearchToExportRequest, InvoicesSearchToExportResponse>(Routes.GetFullRoute("document", "invoice/searchtoexport"), req);
        }


        public async Task<InvoiceGetStateResponse> InvoiceGetStateAsync(InvoiceGetStateRequest req)
        {
            return await client.ExecuteAsync<InvoiceGetStateRequest, InvoiceGetStateResponse>(Routes.GetFullRoute("document", "invoice/getstate"), req);
        }


        public async Task<InvoiceGetForEditResponse> InvoiceGetForEditAsync(InvoiceGetForEditRequest req)
        {
            return await client.ExecuteAsync<InvoiceGetForEditRequest, InvoiceGetForEditResponse>(Routes.GetFullRoute("document", "invoice/getforedit"), req);
        }


        public async Task<InvoiceSaveResponse> InvoiceSaveAsync(InvoiceSaveRequest req)
        {
            return await client.ExecuteAsync<InvoiceSaveRequest, InvoiceSaveResponse>(Routes.GetFullRoute("document", "invoice/save"), req);
        }


        public async Task<InvoiceDeleteResponse> InvoiceDeleteAsync(InvoiceDeleteRequest req)
        {
            return await client.ExecuteAsync<InvoiceDeleteRequest, InvoiceDeleteResponse>(Routes.GetFullRoute("document", "invoice/delete"), req);
        }

        /// <summary>
        /// Print preview and generation for invoices mirror the quotation pair, each on its own
        /// path.
        /// </summary>
        public async Task<InvoicePrintPreviewResponse> InvoicePrintPreviewAsync(InvoicePrintPreviewRequest req)
        {
            return await client.ExecuteAsync<InvoicePrintPreviewRequest, InvoicePrintPreviewResponse>(Routes.GetFullRoute("document", "invoice/printpreview"), req);
        }

        public async Task<InvoiceGenerateResponse> InvoiceGenerateAsync(InvoiceGenerateRequest req)
        {
            return await client.ExecuteAsync<InvoiceGenerateRequest, InvoiceGenerateResponse>(Routes.GetFullRoute("document", "invoice/generate"), req);

        }


        /// <summary>
        /// Invoice file searches reuse the pattern of the quotation ones: article and general file
        /// searches under "invoice/", and specific files under "invoicespecificappfile/".
        /// </summary>
        public async Task<InvoiceArticleAppFilesSearchResponse> InvoiceArticleAppFilesSearchAsync(InvoiceArticleAppFilesSearchRequest req)
        {
            return await client.ExecuteAsync<InvoiceArticleAppFilesSearchRequest, InvoiceArticleAppFilesSearchResponse>(Routes.GetFullRoute("document", "invoice/articleappfilessearch"), req);
        }



        public async Task<InvoiceGeneralAppFilesSearchResponse> InvoiceGeneralAppFilesSearchAsync(InvoiceGeneralAppFilesSearchRequest req)
        {
            return await client.ExecuteAsync<InvoiceGeneralAppFilesSearchRequest, InvoiceGeneralAppFilesSearchResponse>(Routes.GetFullRoute("document", "invoice/generalappfilessearch"), req);
        }


        /// <summary>
        /// Invoice-specific file wrappers take the four usual actions in the "document" group.
        /// </summary>
        public async Task<InvoiceSpecificAppFileSearchResponse> InvoiceSpecificAppFileSearchAsync(InvoiceSpecificAppFileSearchRequest req)
        {
            return await client.ExecuteAsync<InvoiceSpecificAppFileSearchRequest, InvoiceSpecificAppFileSearchResponse>(Routes.GetFullRoute("document", "invoicespecificappfile/search"), req);
        }


        public async Task<InvoiceSpecificAppFileGetForEditResponse> InvoiceSpecificAppFileGetForEditAsync(InvoiceSpecificAppFileGetForEditRequest req)
        {
            return await client.ExecuteAsync<InvoiceSpecificAppFileGetForEditRequest, InvoiceSpecificAppFileGetForEditResponse>(Routes.GetFullRoute("document", "invoicespecificappfile/getforedit"), req);
        }


        public async Task<InvoiceSpecificAppFileSaveResponse> InvoiceSpecificAppFileSaveAsync(InvoiceSpecificAppFileSaveRequest req)
        {
            return await client.ExecuteAsync<InvoiceSpecificAppFileSaveRequest, InvoiceSpecificAppFileSaveResponse>(Routes.GetFullRoute("document", "invoicespecificappfile/save"), req);
        }


        public async Task<InvoiceSpecificAppFileDeleteResponse> InvoiceSpecificAppFileDeleteAsync(InvoiceSpecificAppFileDeleteRequest req)
        {
            return await client.ExecuteAsync<InvoiceSpecificAppFileDeleteRequest, InvoiceSpecificAppFileDeleteResponse>(Routes.GetFullRoute("document", "invoicespecificappfile/delete"), req);
        }
        #endregion

        #region Document line items


        /// <summary>
        /// Searches document line items through "documentlineitems/search" in the "document" group.
        /// </summary>
        public async Task<DocumentLineItemsSearchResponse> DocumentLineItemsSearchAsync(DocumentLineItemsSearchRequest req)
        {
            return await client.ExecuteAsync<DocumentLineItemsSearchRequest, DocumentLineItemsSearchResponse>(Routes.GetFullRoute("document", "documentlineitems/search"), req);
        }


        #endregion

        #region Manifestation Types


        /// <summary>
        /// Manifestation types are kept in the "document" group with the "manifestationtype/"
        /// prefix.
        /// </summary>
        public async Task<ManifestationTypesSearchResponse> ManifestationTypesSearchAsync(ManifestationTypesSearchRequest req)
        {
            return await client.ExecuteAsync<ManifestationTypesSearchRequest, ManifestationTypesSearchResponse>(Routes.GetFullRoute("document", "manifestationtype/search"), req);
        }


        public async Task<ManifestationTypeGetForEditResponse> ManifestationTypeGetForEditAsync(ManifestationTypeGetForEditRequest req)
        {
            return await client.ExecuteAsync<ManifestationTypeGetForEditRequest, ManifestationTypeGetForEditResponse>(Routes.GetFullRoute("document", "manifestationtype/getforedit"), req);
        }


        public async Task<ManifestationTypeSaveResponse> ManifestationTypeSaveAsync(ManifestationTypeSaveRequest req)
        {
            return await client.ExecuteAsync<ManifestationTypeSaveRequest, ManifestationTypeSaveResponse>(Routes.GetFullRoute("document", "manifestationtype/save"), req);
        }


        public async Task<ManifestationTypeDeleteResponse> ManifestationTypeDeleteAsync(ManifestationTypeDeleteRequest req)
        {
            return await client.ExecuteAsync<ManifestationTypeDeleteRequest, ManifestationTypeDeleteResponse>(Routes.GetFullRoute("document", "manifestationtype/delete"), req);
        }

        #endregion

        #region Numbering



        /// <summary>
        /// Numbering wrappers use "numbering/" in the "document" group. Setting the counter is an
        /// action of its own, distinct from saving the numbering record.
        /// </summary>
        public async Task<NumberingSearchResponse> NumberingSearchAsync(NumberingSearchRequest req)
        {
            return await client.ExecuteAsync<NumberingSearchRequest, NumberingSearchResponse>(Routes.GetFullRoute("document", "numbering/search"), req);
        }


        public async Task<NumberingGetForEditResponse> NumberingGetForEditAsync(NumberingGetForEditRequest req)
        {
            return await client.ExecuteAsync<NumberingGetForEditRequest, NumberingGetForEditResponse>(Routes.GetFullRoute("document", "numbering/getforedit"), req);
        }


        public async Task<NumberingSaveResponse> NumberingSaveAsync(NumberingSaveRequest req)
        {
            return await client.ExecuteAsync<NumberingSaveRequest, NumberingSaveResponse>(Routes.GetFullRoute("document", "numbering/save"), req);
        }


        /// <summary>
        /// Sends the counter change in a single request to "numbering/setcounter". Nothing in this
        /// class reads the current counter first.
        /// </summary>
        public async Task<NumberingSetCounterResponse> NumberingSetCounterAsync(NumberingSetCounterRequest req)
        {
            return await client.ExecuteAsync<NumberingSetCounterRequest, NumberingSetCounterResponse>(Routes.GetFullRoute("document", "numbering/setcounter"), req);
        }
        #endregion

        #region Regulations


        /// <summary>
        /// Regulation wrappers use "regulation/" in the "document" group.
        /// </summary>
        public async Task<RegulationsSearchResponse> RegulationsSearchAsync(RegulationsSearchRequest req)
        {
            return await client.ExecuteAsync<RegulationsSearchRequest, RegulationsSearchResponse>(Routes.GetFullRoute("document", "regulation/search"), req);
        }


        public async Task<RegulationGetForEditResponse> RegulationGetForEditAsync(RegulationGetForEditRequest req)
        {
            return await client.ExecuteAsync<RegulationGetForEditRequest, RegulationGetForEditResponse>(Routes.GetFullRoute("document", "regulation/getforedit"), req);
        }


        public async Task<RegulationSaveResponse> RegulationSaveAsync(RegulationSaveRequest req)
        {
            return await client.ExecuteAsync<RegulationSaveRequest, RegulationSaveResponse>(Routes.GetFullRoute("document", "regulation/save"), req);
        }


        public async Task<RegulationDeleteResponse> RegulationDeleteAsync(RegulationDeleteRequest req)
        {
            return await client.ExecuteAsync<RegulationDeleteRequest, RegulationDeleteResponse>(Routes.GetFullRoute("document", "regulation/delete"), req);
        }

        /// <summary>
        /// Runs the invoice-related regulation check at "regulation/checkregulationsforinvoice". It
        /// is a separate round trip from the regulation search.
        /// </summary>
        public async Task<CheckRegulationsForInvoiceResponse> CheckRegulationsForInvoiceAsync(CheckRegulationsForInvoiceRequest req)
        {
            return await client.ExecuteAsync<CheckRegulationsForInvoiceRequest, CheckRegulationsForInvoiceResponse>(Routes.GetFullRoute("document", "regulation/checkregulationsforinvoice"), req);
        }

        #endregion

        #region Exports


        /// <summary>
        /// Export wrappers use "export/" in the "document" group.
        /// </summary>
        public async Task<ExportsSearchResponse> ExportsSearchAsync(ExportsSearchRequest req)
        {
            return await client.ExecuteAsync<ExportsSearchRequest, ExportsSearchResponse>(Routes.GetFullRoute("document", "export/search"), req);
        }

        /// <summary>
        /// The method name says export invoices, but the path is "export/create". That path string
        /// is what to look for when tracing the call on the server.
        /// </summary>
        public async Task<ExportInvoicesResponse> ExportInvoicesAsync(ExportInvoicesRequest req)
        {
            return await client.ExecuteAsync<ExportInvoicesRequest, ExportInvoicesResponse>(Routes.GetFullRoute("document", "export/create"), req);
        }

        public async Task<ExportDeleteResponse> ExportDeleteAsync(ExportDeleteRequest req)
        {
            return await client.ExecuteAsync<ExportDeleteRequest, ExportDeleteResponse>(Routes.GetFullRoute("document", "export/delete"), req);
        }

        /// <summary>
        /// Fetches document files for an export through "export/getdocumentsfiles". The request and
        /// response type names are used exactly as declared.
        /// </summary>
        public async Task<ExportGetDocumenstFilesResponse> ExportGetDocumenstFilesAsync(ExportGetDocumenstFilesRequest req)
        {
            return await client.ExecuteAsync<ExportGetDocumenstFilesRequest, ExportGetDocumenstFilesResponse>(Routes.GetFullRoute("document", "export/getdocumentsfiles"), req);
        }

        #endregion

        #region Bar Codes

        /// <summary>
        /// Bar code printing is routed through the "article" group, not "document", even though it
        /// sits among the document regions.
        /// </summary>
        public async Task<BarCodePrintResponse> BarCodePrintAsync(BarCodePrintRequest req)
        {
            return await client.ExecuteAsync<BarCodePrintRequest, BarCodePrintResponse>(Routes.GetFullRoute("article", "barcode/print"), req);
        }
        #endregion

        #region Bank Reminder Letters

        /// <summary>
        /// Holds two families of calls in the "document" group: dunning settings, with search and
        /// save under "invoicedunningsettings/", and dunnings themselves, with search,
        /// get-for-edit, save, print preview and generate under "invoicedunning/".
        /// </summary>
        public async Task<InvoiceDunningSettingsSearchResponse> InvoiceDunningSettingsSearchAsync(InvoiceDunningSettingsSearchRequest req)
        {
            return await client.ExecuteAsync<InvoiceDunningSettingsSearchRequest, InvoiceDunningSettingsSearchResponse>(Routes.GetFullRoute("document", "invoicedunningsettings/search"), req);
        }

        public async Task<InvoiceDunningSettingsSaveResponse> InvoiceDunningSettingsSaveAsync(InvoiceDunningSettingsSaveRequest req)
        {
            return await client.ExecuteAsync<InvoiceDunningSettingsSaveRequest, InvoiceDunningSettingsSaveResponse>(Routes.GetFullRoute("document", "invoicedunningsettings/save"), req);
        }


        /// <summary>
        /// Dunning records use the "invoicedunning/" prefix, which differs from the settings prefix
        /// above only by the "settings" suffix.
        /// </summary>
        public async Task<InvoiceDunningsSearchResponse> InvoiceDunningsSearchAsync(InvoiceDunningsSearchRequest req)
        {
            return await client.ExecuteAsync<InvoiceDunningsSearchRequest, InvoiceDunningsSearchResponse>(Routes.GetFullRoute("document", "invoicedunning/search"), req);
        }

        public async Task<InvoiceDunningGetForEditResponse> InvoiceDunningGetForEditAsync(InvoiceDunningGetForEditRequest req)
        {
            return await client.ExecuteAsync<InvoiceDunningGetForEditRequest, InvoiceDunningGetForEditResponse>(Routes.GetFullRoute("document", "invoicedunning/getforedit"), req);
        }

        public async Task<InvoiceDunningSaveResponse> InvoiceDunningSaveAsync(InvoiceDunningSaveRequest req)
        {
            return await client.ExecuteAsync<InvoiceDunningSaveRequest, InvoiceDunningSaveResponse>(Routes.GetFullRoute("document", "invoicedunning/save"), req);
        }

        /// <summary>
        /// Dunning print preview and generation mirror the quotation and invoice pairs, each on its
        /// own path.
        /// </summary>
        public async Task<InvoiceDunningPrintPreviewResponse> InvoiceDunningPrintPreviewAsync(InvoiceDunningPrintPreviewRequest req)
        {
            return await client.ExecuteAsync<InvoiceDunningPrintPreviewRequest, InvoiceDunningPrintPreviewResponse>(Routes.GetFullRoute("document", "invoicedunning/printpreview"), req);
        }


        public async Task<InvoiceDunningGenerateResponse> InvoiceDunningGenerateAsync(InvoiceDunningGenerateRequest req)
        {
            return await client.ExecuteAsync<InvoiceDunningGenerateRequest, InvoiceDunningGenerateResponse>(Routes.GetFullRoute("document", "invoicedunning/generate"), req);

        }
        #endregion

        #region Staff Plan


        /// <summary>
        /// Staff plan wrappers use the "quotationstaffplan/" prefix in the "document" group.
        /// </summary>
        public async Task<QuotationStaffPlanSearchResponse> QuotationStaffPlanSearchAsync(QuotationStaffPlanSearchRequest req)
        {
            return await client.ExecuteAsync<QuotationStaffPlanSearchRequest, QuotationStaffPlanSearchResponse>(Routes.GetFullRoute("document", "quotationstaffplan/search"), req);
        }


        public async Task<QuotationStaffPlanGetForEditResponse> QuotationStaffPlanGetForEditAsync(QuotationStaffPlanGetForEditRequest req)
        {
            return await client.ExecuteAsync<QuotationStaffPlanGetForEditRequest, QuotationStaffPlanGetForEditResponse>(Routes.GetFullRoute("document", "quotationstaffplan/getforEdit"), req);
        }


        public async Task<QuotationStaffPlanSaveResponse> QuotationStaffPlanSaveAsync(QuotationStaffPlanSaveRequest req)
        {
            return await client.ExecuteAsync<QuotationStaffPlanSaveRequest, QuotationStaffPlanSaveResponse>(Routes.GetFullRoute("document", "quotationstaffplan/save"), req);
        }

        #endregion

        #region Evenement


        /// <summary>
        /// The "evenement" group holds three searches: events, planned articles and planned staff.
        /// Each has its own prefix and response type.
        /// </summary>
        public async Task<EvenementSearchResponse> EvenementsSearchAsync(EvenementSearchRequest req)
        {
            return await client.ExecuteAsync<EvenementSearchRequest, EvenementSearchResponse>(Routes.GetFullRoute("evenement", "evenement/search"), req);
        }


        public async Task<PlanArticleSearchResponse> PlanArticleSearchAsync(PlanArticleSearchRequest req)
        {
            return await client.ExecuteAsync<PlanArticleSearchRequest, PlanArticleSearchResponse>(Routes.GetFullRoute("evenement", "planarticle/search"), req);
        }


        public async Task<PlanStaffSearchResponse> PlanStaffSearchAsync(PlanStaffSearchRequest req)
        {
            return await client.ExecuteAsync<PlanStaffSearchRequest, PlanStaffSearchResponse>(Routes.GetFullRoute("evenement", "planstaff/search"), req);
        }


        #endregion

        #region Print Setting


        /// <summary>
        /// Print settings use their own "printsetting" group key.
        /// </summary>
        public async Task<PrintSettingSearchResponse> PrintSettingSearchAsync(PrintSettingSearchRequest req)
        {
            return await client.ExecuteAsync<PrintSettingSearchRequest, PrintSettingSearchResponse>(Routes.GetFullRoute("printsetting", "printsetting/search"), req);
        }

        public async Task<PrintSettingGetForEditResponse> PrintSettingGetForEditAsync(PrintSettingGetForEditRequest req)
        {
            return await client.ExecuteAsync<PrintSettingGetForEditRequest, PrintSettingGetForEditResponse>(Routes.GetFullRoute("printsetting", "printsetting/getforedit"), req);
        }


        public async Task<PrintSettingSaveResponse> PrintSettingSaveAsync(PrintSettingSaveRequest req)
        {
            return await client.ExecuteAsync<PrintSettingSaveRequest, PrintSettingSaveResponse>(Routes.GetFullRoute("printsetting", "printsettings/save"), req);
        }


        /// <summary>
        /// Previews a print setting through "printsetting/preview". The preview response is
        /// returned without any processing here.
        /// </summary>
        public async Task<PrintSettingPreviewResponse> PrintSettingPreviewAsync(PrintSettingPreviewRequest req)
        {
            return await client.ExecuteAsync<PrintSettingPreviewRequest, PrintSettingPreviewResponse>(Routes.GetFullRoute("printsetting", "printsetting/preview"), req);
        }


        #endregion

        #region security


        /// <summary>
        /// Forwards to the client's own AuthenticateAsync instead of ExecuteAsync and returns no
        /// value. A failure can only surface as an exception from the client, and any resulting
        /// session state is kept by the client.
        /// </summary>
        public async Task AuthenticateAsync(AuthenticateRequest req)
        {
            await client.AuthenticateAsync(req);
        }


        /// <summary>
        /// Returns the boolean from RevokeTokenAsync unchanged, so a false from the client reaches
        /// the caller as is. The method takes no request because it passes nothing to the client.
        /// </summary>
        public async Task<bool> LogoutAsync()
        {
            return await client.RevokeTokenAsync();
        }


        /// <summary>
        /// The only wrapper that builds its own request: appName and appVersion are copied into a
        /// new CheckForUpdateRequest, so callers pass plain strings. Null or empty strings are
        /// copied as given, with no check. The path "checkforupdate" in the "security" group has no
        /// entity prefix, unlike most paths in this class.
        /// </summary>
        public async Task<CheckForUpdateResponse> CheckForUpdateAsync(string appName, string appVersion)
        {
            return await client.ExecuteAsync<CheckForUpdateRequest, CheckForUpdateResponse>(Routes.GetFullRoute("security", "checkforupdate"), new CheckForUpdateRequest() { AppName = appName, AppVersion = appVersion });
        }

        #endregion


        #region Settings - Users


        /// <summary>
        /// Settings regions all use the "settings" group key. User wrappers use the "users/" prefix
        /// for search, get-for-edit and save.
        /// </summary>
        public async Task<UsersSearchResponse> UsersSearchAsync(UsersSearchRequest req)
        {
            return await client.ExecuteAsync<UsersSearchRequest, UsersSearchResponse>(Routes.GetFullRoute("settings", "users/search"), req);
        }


        public async Task<UserGetForEditResponse> UserGetForEditAsync(UserGetForEditRequest req)
        {
            return await client.ExecuteAsync<UserGetForEditRequest, UserGetForEditResponse>(Routes.GetFullRoute("settings", "users/getforedit"), req);
        }


        public async Task<UserSaveResponse> UserSaveAsync(UserSaveRequest req)
        {
            return await client.ExecuteAsync<UserSaveRequest, UserSaveResponse>(Routes.GetFullRoute("settings", "users/save"), req);
        }


        #endregion

        #region Settings - User Groups


        /// <summary>
        /// User group wrappers use the "usergroups/" prefix in the "settings" group.
        /// </summary>
        public async Task<UserGroupsSearchResponse> UserGroupsSearchAsync(UserGroupsSearchRequest req)
        {
            return await client.ExecuteAsync<UserGroupsSearchRequest, UserGroupsSearchResponse>(Routes.GetFullRoute("settings", "usergroups/search"), req);
        }


        public async Task<UserGroupGetForEditResponse> UserGroupGetForEditAsync(UserGroupGetForEditRequest req)
        {
            return await client.ExecuteAsync<UserGroupGetForEditRequest, UserGroupGetForEditResponse>(Routes.GetFullRoute("settings", "usergroups/getforedit"), req);
        }


        public async Task<UserGroupSaveResponse> UserGroupSaveAsync(UserGroupSaveRequest req)
        {
            return await client.ExecuteAsync<UserGroupSaveRequest, UserGroupSaveResponse>(Routes.GetFullRoute("settings", "usergroups/save"), req);
        }


        #endregion

        #region Settings - PaymentModes


        /// <summary>
        /// Payment modes take the four usual actions under "paymentmode/".
        /// </summary>
        public async Task<PaymentModesSearchResponse> PaymentModesSearchAsync(PaymentModesSearchRequest req)
        {
            return await client.ExecuteAsync<PaymentModesSearchRequest, PaymentModesSearchResponse>(Routes.GetFullRoute("settings", "paymentmode/search"), req);
        }


        public async Task<PaymentModeGetForEditResponse> PaymentModeGetForEditAsync(PaymentModeGetForEditRequest req)
        {
            return await client.ExecuteAsync<PaymentModeGetForEditRequest, PaymentModeGetForEditResponse>(Routes.GetFullRoute("settings", "paymentmode/getforedit"), req);
        }


        public async Task<PaymentModeSaveResponse> PaymentModeSaveAsync(PaymentModeSaveRequest req)
        {
            return await client.ExecuteAsync<PaymentModeSaveRequest, PaymentModeSaveResponse>(Routes.GetFullRoute("settings", "paymentmode/save"), req);
        }


        public async Task<PaymentModeDeleteResponse> PaymentModeDeleteAsync(PaymentModeDeleteRequest req)
        {
            return await client.ExecuteAsync<PaymentModeDeleteRequest, PaymentModeDeleteResponse>(Routes.GetFullRoute("settings", "paymentmode/delete"), req);
        }


        #endregion

        #region Settings - VAT Rates

        /// <summary>
        /// VAT rates take the four usual actions under "vatrate/".
        /// </summary>
        public async Task<VATRateSearchResponse> VATRatesSearchAsync(VATRateSearchRequest req)
        {
            return await client.ExecuteAsync<VATRateSearchRequest, VATRateSearchResponse>(Routes.GetFullRoute("settings", "vatrate/search"), req);
        }


        public async Task<VATRateGetForEditResponse> VATRateGetForEditAsync(VATRateGetForEditRequest req)
        {
            return await client.ExecuteAsync<VATRateGetForEditRequest, VATRateGetForEditResponse>(Routes.GetFullRoute("settings", "vatrate/getforedit"), req);
        }


        public async Task<VATRateSaveResponse> VATRateSaveAsync(VATRateSaveRequest req)
        {
            return await client.ExecuteAsync<VATRateSaveRequest, VATRateSaveResponse>(Routes.GetFullRoute("settings", "vatrate/save"), req);
        }


        public async Task<VATRateDeleteResponse> VATRateDeleteAsync(VATRateDeleteRequest req)
        {
            return await client.ExecuteAsync<VATRateDeleteRequest, VATRateDeleteResponse>(Routes.GetFullRoute("settings", "vatrate/delete"), req);
        }


        #endregion

        #region Settings - RIBs

        /// <summary>
        /// Bank account detail records take the four usual actions under "rib/".
        /// </summary>
        public async Task<RIBsSearchResponse> RIBsSearchAsync(RIBsSearchRequest req)
        {
            return await client.ExecuteAsync<RIBsSearchRequest, RIBsSearchResponse>(Routes.GetFullRoute("settings", "rib/search"), req);
        }


        public async Task<RIBGetForEditResponse> RIBGetForEditAsync(RIBGetForEditRequest req)
        {
            return await client.ExecuteAsync<RIBGetForEditRequest, RIBGetForEditResponse>(Routes.GetFullRoute("settings", "rib/getforedit"), req);
        }


        public async Task<RIBSaveResponse> RIBSaveAsync(RIBSaveRequest req)
        {
            return await client.ExecuteAsync<RIBSaveRequest, RIBSaveResponse>(Routes.GetFullRoute("settings", "rib/save"), req);
        }


        public async Task<RIBDeleteResponse> RIBDeleteAsync(RIBDeleteRequest req)
        {
            return await client.ExecuteAsync<RIBDeleteRequest, RIBDeleteResponse>(Routes.GetFullRoute("settings", "rib/delete"), req);
        }


        #endregion


        #region Settings - Rate Margin



        /// <summary>
        /// Margin rates add a fifth action, "marginrate/forsimulation", next to the usual four. It
        /// is a separate read path from the plain search.
        /// </summary>
        public async Task<MarginRateSearchResponse> MarginRatesSearchAsync(MarginRateSearchRequest req)
        {
            return await client.ExecuteAsync<MarginRateSearchRequest, MarginRateSearchResponse>(Routes.GetFullRoute("settings", "marginrate/search"), req);
        }

        public async Task<MarginRateGetForEditResponse> MarginRateGetForEditAsync(MarginRateGetForEditRequest req)
        {
            return await client.ExecuteAsync<MarginRateGetForEditRequest, MarginRateGetForEditResponse>(Routes.GetFullRoute("settings", "marginrate/getforedit"), req);
        }


        public async Task<MarginRateSaveResponse> MarginRateSaveAsync(MarginRateSaveRequest req)
        {
            return await client.ExecuteAsync<MarginRateSaveRequest, MarginRateSaveResponse>(Routes.GetFullRoute("settings", "marginrate/save"), req);
        }


        public async Task<MarginRateDeleteResponse> MarginRateDeleteAsync(MarginRateDeleteRequest req)
        {
            return await client.ExecuteAsync<MarginRateDeleteRequest, MarginRateDeleteResponse>(Routes.GetFullRoute("settings", "marginrate/delete"), req);
        }

        /// <summary>
        /// The for-simulation wrappers for margin rates, kilometer rates, staff profile costs,
        /// lunch costs and fuel costs each call a "forsimulation" path under their entity prefix,
        /// with their own response types.
        /// </summary>
        public async Task<MarginRateForSimulationResponse> MarginRateForSimulationAsync(MarginRateForSimulationRequest req)
        {
            return await client.ExecuteAsync<MarginRateForSimulationRequest, MarginRateForSimulationResponse>(Routes.GetFullRoute("settings", "marginrate/forsimulation"), req);
        }
        #endregion

        #region Settings - Kilometer Rates

        /// <summary>
        /// Kilometer rates follow the margin rate layout: four actions plus
        /// "kilometerrate/forsimulation".
        /// </summary>
        public async Task<KilometerRateSearchResponse> KilometerRatesSearchAsync(KilometerRateSearchRequest req)
        {
            return await client.ExecuteAsync<KilometerRateSearchRequest, KilometerRateSearchResponse>(Routes.GetFullRoute("settings", "kilometerrate/search"), req);
        }

        public async Task<KilometerRateGetForEditResponse> KilometerRateGetForEditAsync(KilometerRateGetForEditRequest req)
        {
            return await client.ExecuteAsync<KilometerRateGetForEditRequest, KilometerRateGetForEditResponse>(Routes.GetFullRoute("settings", "kilometerrate/getforedit"), req);
        }


        public async Task<KilometerRateSaveResponse> KilometerRateSaveAsync(KilometerRateSaveRequest req)
        {
            return await client.ExecuteAsync<KilometerRateSaveRequest, KilometerRateSaveResponse>(Routes.GetFullRoute("settings", "kilometerrate/save"), req);
        }


        public async Task<KilometerRateDeleteResponse> KilometerRateDeleteAsync(KilometerRateDeleteRequest req)
        {
            return await client.ExecuteAsync<KilometerRateDeleteRequest, KilometerRateDeleteResponse>(Routes.GetFullRoute("settings", "kilometerrate/delete"), req);
        }

        public async Task<KilometerRateForSimulationResponse> KilometerRateForSimulationAsync(KilometerRateForSimulationRequest req)
        {
            return await client.ExecuteAsync<KilometerRateForSimulationRequest, KilometerRateForSimulationResponse>(Routes.GetFullRoute("settings", "kilometerrate/forsimulation"), req);
        }
        #endregion

        #region Settings - Invoice Settings

        /// <summary>
        /// Invoice settings are read with get-for-edit and written with save, under
        /// "invoicesettings/" in the "settings" group.
        /// </summary>
        public async Task<InvoiceSettingsGetForEditResponse> InvoiceSettingsGetForEditAsync(InvoiceSettingsGetForEditRequest req)
        {
            return await client.ExecuteAsync<InvoiceSettingsGetForEditRequest, InvoiceSettingsGetForEditResponse>(Routes.GetFullRoute("settings", "invoicesettings/getforedit"), req);
        }


        public async Task<InvoiceSettingsSaveResponse> InvoiceSettingsSaveAsync(InvoiceSettingsSaveRequest req)
        {
            return await client.ExecuteAsync<InvoiceSettingsSaveRequest, InvoiceSettingsSaveResponse>(Routes.GetFullRoute("settings", "invoicesettings/save"), req);
        }


        #endregion

        #region Settings - BudgetYear Settings

        /// <summary>
        /// Budget year settings use the same read-and-save pair under "budgetyear/".
        /// </summary>
        public async Task<BudgetYearGetForEditResponse> BudgetYearGetForEditAsync(BudgetYearGetForEditRequest req)
        {
            return await client.ExecuteAsync<BudgetYearGetForEditRequest, BudgetYearGetForEditResponse>(Routes.GetFullRoute("settings", "budgetyear/getforedit"), req);
        }


        public async Task<BudgetYearSaveResponse> BudgetYearSaveAsync(BudgetYearSaveRequest req)
        {
            return await client.ExecuteAsync<BudgetYearSaveRequest, BudgetYearSaveResponse>(Routes.GetFullRoute("settings", "budgetyear/save"), req);
        }


        #endregion

        #region Staff


        /// <summary>
        /// Staff wrappers use the "staff" group key. The staff, staff profile, staff profile cost,
        /// lunch cost and quotation report regions that follow all share it.
        /// </summary>
        public async Task<StaffSearchResponse> StaffSearchAsync(StaffSearchRequest req)
        {
            return await client.ExecuteAsync<StaffSearchRequest, StaffSearchResponse>(Routes.GetFullRoute("staff", "staff/search"), req);
        }

        public async Task<StaffGetForEditResponse> StaffGetForEditAsync(StaffGetForEditRequest req)
        {
            return await client.ExecuteAsync<StaffGetForEditRequest, StaffGetForEditResponse>(Routes.GetFullRoute("staff", "staff/getforedit"), req);
        }


        public async Task<StaffSaveResponse> StaffSaveAsync(StaffSaveRequest req)
        {
            return await client.ExecuteAsync<StaffSaveRequest, StaffSaveResponse>(Routes.GetFullRoute("staff", "staff/save"), req);
        }


        public async Task<StaffDeleteResponse> StaffDeleteAsync(StaffDeleteRequest req)
        {
            return await client.ExecuteAsync<StaffDeleteRequest, StaffDeleteResponse>(Routes.GetFullRoute("staff", "staff/delete"), req);
        }


        #endregion

        #region Staff Profile


        /// <summary>
        /// Staff profiles use the "staffprofile/" prefix for search, get-for-edit and save.
        /// </summary>
        public async Task<StaffProfileSearchResponse> StaffProfilesSearchAsync(StaffProfileSearchRequest req)
        {
            return await client.ExecuteAsync<StaffProfileSearchRequest, StaffProfileSearchResponse>(Routes.GetFullRoute("staff", "staffprofile/search"), req);
        }


        public async Task<StaffProfileGetForEditResponse> StaffProfileGetForEditAsync(StaffProfileGetForEditRequest req)
        {
            return await client.ExecuteAsync<StaffProfileGetForEditRequest, StaffProfileGetForEditResponse>(Routes.GetFullRoute("staff", "staffprofile/getforedit"), req);
        }


        public async Task<StaffProfileSaveResponse> StaffProfileSaveAsync(StaffProfileSaveRequest req)
        {
            return await client.ExecuteAsync<StaffProfileSaveRequest, StaffProfileSaveResponse>(Routes.GetFullRoute("staff", "staffprofile/save"), req);
        }


        #endregion

        #region Staff Profile Cost


        /// <summary>
        /// Staff profile costs take four actions plus "staffprofilecost/forsimulation". The
        /// simulation call returns StaffProfileCostsForSimulationResponse, which is distinct from
        /// the search response.
        /// </summary>
        public async Task<StaffProfileCostSearchResponse> StaffProfileCostsSearchAsync(StaffProfileCostSearchRequest req)
        {
            return await client.ExecuteAsync<StaffProfileCostSearchRequest, StaffProfileCostSearchResponse>(Routes.GetFullRoute("staff", "staffprofilecost/search"), req);
        }


        public async Task<StaffProfileCostGetForEditResponse> StaffProfileCostGetForEditAsync(StaffProfileCostGetForEditRequest req)
        {
            return await client.ExecuteAsync<StaffProfileCostGetForEditRequest, StaffProfileCostGetForEditResponse>(Routes.GetFullRoute("staff", "staffprofilecost/getforedit"), req);
        }


        public async Task<StaffProfileCostSaveResponse> StaffProfileCostSaveAsync(StaffProfileCostSaveRequest req)
        {
            return await client.ExecuteAsync<StaffProfileCostSaveRequest, StaffProfileCostSaveResponse>(Routes.GetFullRoute("staff", "staffprofilecost/save"), req);
        }


        public async Task<StaffProfileCostDeleteResponse> StaffProfileCostDeleteAsync(StaffProfileCostDeleteRequest req)
        {
            return await client.ExecuteAsync<StaffProfileCostDeleteRequest, StaffProfileCostDeleteResponse>(Routes.GetFullRoute("staff", "staffprofilecost/delete"), req);
        }

        public async Task<StaffProfileCostsForSimulationResponse> StaffProfileCostsForSimulationAsync(StaffProfileCostsForSimulationRequest req)
        {
            return await client.ExecuteAsync<StaffProfileCostsForSimulationRequest, StaffProfileCostsForSimulationResponse>(Routes.GetFullRoute("staff", "staffprofilecost/forsimulation"), req);
        }
        #endregion

        #region Lunch Cost


        /// <summary>
        /// Lunch costs repeat that layout under "lunchcost/", including their own forsimulation
        /// path.
        /// </summary>
        public async Task<LunchCostSearchResponse> LunchCostsSearchAsync(LunchCostSearchRequest req)
        {
            return await client.ExecuteAsync<LunchCostSearchRequest, LunchCostSearchResponse>(Routes.GetFullRoute("staff", "lunchcost/search"), req);
        }


        public async Task<LunchCostGetForEditResponse> LunchCostGetForEditAsync(LunchCostGetForEditRequest req)
        {
            return await client.ExecuteAsync<LunchCostGetForEditRequest, LunchCostGetForEditResponse>(Routes.GetFullRoute("staff", "lunchcost/getforedit"), req);
        }


        public async Task<LunchCostSaveResponse> LunchCostSaveAsync(LunchCostSaveRequest req)
        {
            return await client.ExecuteAsync<LunchCostSaveRequest, LunchCostSaveResponse>(Routes.GetFullRoute("staff", "lunchcost/save"), req);
        }


        public async Task<LunchCostDeleteResponse> LunchCostDeleteAsync(LunchCostDeleteRequest req)
        {
            return await client.ExecuteAsync<LunchCostDeleteRequest, LunchCostDeleteResponse>(Routes.GetFullRoute("staff", "lunchcost/delete"), req);
        }

        public async Task<LunchCostForSimulationResponse> LunchCostForSimulationAsync(LunchCostForSimulationRequest req)
        {
            return await client.ExecuteAsync<LunchCostForSimulationRequest, LunchCostForSimulationResponse>(Routes.GetFullRoute("staff", "lunchcost/forsimulation"), req);
        }
        #endregion

        #region Quotation Reports

        /// <summary>
        /// Quotation report wrappers are routed through the "staff" group, not "document", even
        /// though their names start with Quotation. Team reports have their own
        /// "quotationteamreport/" paths for save and get-for-edit, separate from the plain report
        /// paths.
        /// </summary>
        public async Task<QuotationReportSearchResponse> QuotationReportSearchAsync(QuotationReportSearchRequest req)
        {
            return await client.ExecuteAsync<QuotationReportSearchRequest, QuotationReportSearchResponse>(Routes.GetFullRoute("staff", "quotationreport/search"), req);
        }

        /// <summary>
        /// Saving a team report and saving a plain report are different calls, with different
        /// request types and paths. Choosing the wrong one sends the data to the other action.
        /// </summary>
        public async Task<QuotationTeamReportSaveResponse> QuotationTeamReportSaveAsync(QuotationTeamReportSaveRequest req)
        {
            return await client.ExecuteAsync<QuotationTeamReportSaveRequest, QuotationTeamReportSaveResponse>(Routes.GetFullRoute("staff", "quotationteamreport/save"), req);
        }

        public async Task<QuotationReportSaveResponse> QuotationReportSaveAsync(QuotationReportSaveRequest req)
        {
            return await client.ExecuteAsync<QuotationReportSaveRequest, QuotationReportSaveResponse>(Routes.GetFullRoute("staff", "quotationreport/save"), req);
        }

        public async Task<QuotationReportGetForEditResponse> QuotationReportGetForEditAsync(QuotationReportGetForEditRequest req)
        {
            return await client.ExecuteAsync<QuotationReportGetForEditRequest, QuotationReportGetForEditResponse>(Routes.GetFullRoute("staff", "quotationreport/getforedit"), req);
        }

        public async Task<QuotationTeamReportGetForEditResponse> QuotationTeamReportGetForEditAsync(QuotationTeamReportGetForEditRequest req)
        {
            return await client.ExecuteAsync<QuotationTeamReportGetForEditRequest, QuotationTeamReportGetForEditResponse>(Routes.GetFullRoute("staff", "quotationteamreport/getforedit"), req);
        }

        public async Task<QuotationReportDeleteResponse> QuotationReportDeleteAsync(QuotationReportDeleteRequest req)
        {
            return await client.ExecuteAsync<QuotationReportDeleteRequest, QuotationReportDeleteResponse>(Routes.GetFullRoute("staff", "quotationreport/delete"), req);
        }


        #endregion

        #region Vehicle


        /// <summary>
        /// Vehicle wrappers use the "vehicle" group key with search, get-for-edit and save under
        /// "vehicle/".
        /// </summary>
        public async Task<VehicleSearchResponse> VehiclesSearchAsync(VehicleSearchRequest req)
        {
            return await client.ExecuteAsync<VehicleSearchRequest, VehicleSearchResponse>(Routes.GetFullRoute("vehicle", "vehicle/search"), req);
        }

        public async Task<VehicleGetForEditResponse> VehicleGetForEditAsync(VehicleGetForEditRequest req)
        {
            return await client.ExecuteAsync<VehicleGetForEditRequest, VehicleGetForEditResponse>(Routes.GetFullRoute("vehicle", "vehicle/getforedit"), req);
        }


        public async Task<VehicleSaveResponse> VehicleSaveAsync(VehicleSaveRequest req)
        {
            return await client.ExecuteAsync<VehicleSaveRequest, VehicleSaveResponse>(Routes.GetFullRoute("vehicle", "vehicle/save"), req);
        }

        #endregion

        #region Fuel Cost


        /// <summary>
        /// Fuel costs share the "vehicle" group and take four actions plus
        /// "fuelcost/forsimulation", the last wrapper in this class.
        /// </summary>
        public async Task<FuelCostSearchResponse> FuelCostsSearchAsync(FuelCostSearchRequest req)
        {
            return await client.ExecuteAsync<FuelCostSearchRequest, FuelCostSearchResponse>(Routes.GetFullRoute("vehicle", "fuelcost/search"), req);
        }


        public async Task<FuelCostGetForEditResponse> FuelCostGetForEditAsync(FuelCostGetForEditRequest req)
        {
            return await client.ExecuteAsync<FuelCostGetForEditRequest, FuelCostGetForEditResponse>(Routes.GetFullRoute("vehicle", "fuelcost/getforedit"), req);
        }


        public async Task<FuelCostSaveResponse> FuelCostSaveAsync(FuelCostSaveRequest req)
        {
            return await client.ExecuteAsync<FuelCostSaveRequest, FuelCostSaveResponse>(Routes.GetFullRoute("vehicle", "fuelcost/save"), req);
        }


        public async Task<FuelCostDeleteResponse> FuelCostDeleteAsync(FuelCostDeleteRequest req)
        {
            return await client.ExecuteAsync<FuelCostDeleteRequest, FuelCostDeleteResponse>(Routes.GetFullRoute("vehicle", "fuelcost/delete"), req);
        }

        public async Task<FuelCostsForSimulationResponse> FuelCostsForSimulationAsync(FuelCostsForSimulationRequest req)
        {
            return await client.ExecuteAsync<FuelCostsForSimulationRequest, FuelCostsForSimulationResponse>(Routes.GetFullRoute("vehicle", "fuelcost/forsimulation"), req);
        }
        #endregion

    }
}
