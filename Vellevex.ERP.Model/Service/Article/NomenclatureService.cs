/*
 * Contracts for the nomenclature calls: editing and searching nomenclatures, managing their
 * attached files, listing the articles and staff profiles they contain, and saving and reading
 * simulations and their margins. The plain edit and search calls reuse the shared base request and
 * response types. File links are addressed by the pair of nomenclature id and file id. The
 * article, staff profile and margin calls return a bare Items sequence instead of a base search
 * response.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Article
{
    #region Nomenclature

    public class NomenclatureSaveRequest : BaseSaveRequest<NomenclatureToEdit>
    {
    }

    public class NomenclatureSaveResponse : BaseSaveResponse
    {
    }

    public class NomenclatureGetForEditRequest : BaseGetByIdRequest
    {
    }
    public class NomenclatureGetForEditResponse : BaseGetByIdResponse<NomenclatureToEdit>
    {
    }

    public class NomenclatureDeleteRequest : BaseDeleteRequest
    {
    }
    public class NomenclatureDeleteResponse : BaseDeleteResponse
    {
        public NomenclatureDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
        {
        }
    }

    /// <summary>
    /// Search filters by active state, by a list of nomenclature ids and by an availability window;
    /// the check flag defaults to false and both window bounds are nullable.
    /// </summary>
    public class NomenclatureSearchRequest : BaseSearchRequest
    {
        public bool? IsActive { get; set; }
        public int[] NomenclaturesIds { get; set; }
        public bool Availability_Check { get; set; }
        public DateTime? Availability_DateBegin { get; set; }
        public DateTime? Availability_DateEnd { get; set; }
    }

    public class NomenclatureSearchResponse : BaseSearchResponse<NomenclatureToList>
    {
    }
    #endregion

    #region NomenclatureAppFile

    public class NomenclatureAppFileSaveRequest : BaseSaveRequest<NomenclatureAppFileToEdit>
    {

    }
    public class NomenclatureAppFileSaveResponse : BaseSaveResponse
    {

    }
    
    /// <summary>
    /// Derives from no base request; the link is named by both ids, and one left unset is 0.
    /// </summary>
    public class NomenclatureAppFileGetForEditRequest
    {
        public int NomenclatureId { get; set; }
        public int AppFileId { get; set; }
    }
    public class NomenclatureAppFileGetForEditResponse : BaseGetByIdResponse<NomenclatureAppFileToEdit>
    {

    }

    public class NomenclatureAppFileDeleteRequest
    {
        public int NomenclatureId { get; set; }
        public int AppFileId { get; set; }
    }
    public class NomenclatureAppFileDeleteResponse : BaseDeleteResponse
    {
        public NomenclatureAppFileDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
        {
        }

    }
    
    /// <summary>
    /// Lists the files of one nomenclature; NomenclatureId is not nullable, so if unset it is 0.
    /// </summary>
    public class NomenclatureAppFileSearchRequest : BaseSearchRequest
    {
        public int NomenclatureId { get; set; }
    }
    public class NomenclatureAppFileSearchResponse : BaseSearchResponse<NomenclatureAppFileToList>
    {

    }

    #endregion

    #region NomenclatureGetArticles

    /// <summary>
    /// Récupère la liste des articles d'une nomenclature
    /// </summary>
    public class NomenclatureGetArticlesRequest
    {
        /// <summary>
        /// Nullable here, unlike in the app-file requests, so the request can be sent without a
        /// nomenclature id.
        /// </summary>
        public int? NomenclatureId { get; set; }
    }

    public class NomenclatureGetArticlesResponse
    {
        public IEnumerable<ArticleInNomenclatureToEdit> Items { get; set; }
    }
    
    #endregion
    
    #region NomenclatureGetStaffProfiles

    /// <summary>
    /// Récupère la liste des profils de personnel d'une nomenclature
    /// </summary>
    public class NomenclatureGetStaffProfilesRequest
    {
        public int? NomenclatureId { get; set; }
    }

    public class NomenclatureGetStaffProfilesResponse
    {
        public IEnumerable<StaffProfileInNomenclatureToEdit> Items { get; set; }
    }
    
    #endregion


    #region NomenclatureSimulation
    public class NomenclatureSimulationSaveRequest : BaseSaveRequest<NomenclatureSimulationToEdit>
    {

    }
    public class NomenclatureSimulationSaveResponse : BaseSaveResponse
    {

    }

    /// <summary>
    /// Carries only a simulation id and a kit usage share rather than a full
    /// NomenclatureSimulationToEdit; the reply is a plain BaseResponse with no fields of its own.
    /// </summary>
    public class NomenclatureSimulationSaveKitUsageRequest
    {
        public int NomenclatureSimulationId { get; set; }
        /// <summary>
        /// Nullable decimal, so the share may be absent and, when present, keeps fractional values
        /// exact.
        /// </summary>
        public decimal? KitUsagePercent { get; set; }
    }

    public class NomenclatureSimulationSaveKitUsageResponse : BaseResponse
    {
    }

    public class NomenclatureSimulationGetForEditRequest : BaseGetByIdRequest
    {

    }
    public class NomenclatureSimulationGetForEditResponse : BaseGetByIdResponse<NomenclatureSimulationToEdit>
    {

    }

    #endregion

    #region NomenclaturesSimulationsMargins

    /// <summary>
    /// Takes a list of simulation ids and derives from no base request; the reply extends
    /// BaseResponse with one sequence of margin rows.
    /// </summary>
    public class NomenclaturesSimulationsMarginsSearchRequest
    {
        public int[] NomenclaturesSimulationsIds { get; set; }
    }

    public class NomenclaturesSimulationsMarginsSearchResponse : BaseResponse
    {
        public IEnumerable<NomenclatureSimulationMarginToList> Items { get; set; }
    }
    
    #endregion
}
