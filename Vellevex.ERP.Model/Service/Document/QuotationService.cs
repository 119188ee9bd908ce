/*
 * Contracts for the quotation calls: edit, duplicate, search, document generation, state changes,
 * per-line kit choice, production comments, conflict checks and the files of the nomenclatures
 * used. Several calls that act on one quotation derive their request from BaseGetByIdRequest,
 * while the line, conflict and file calls take their own keys or the whole quotation.
 */
using System;
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Document
{
    public class QuotationSaveRequest : BaseSaveRequest<QuotationToEdit>
    {
    }
    public class QuotationSaveResponse : BaseSaveResponse
    {
    }
    public class QuotationGetForEditRequest : BaseGetByIdRequest
    {
    }
    public class QuotationGetForEditResponse : BaseGetByIdResponse<QuotationToEdit>
    {
    }
    public class QuotationGetForDuplicateRequest : BaseGetByIdRequest
    {
        /// <summary>
        /// Nullable, so a duplicate can be requested without naming a user.
        /// </summary>
        public int? UserId { get; set; }
    }
    public class QuotationGetForDuplicateResponse : BaseGetByIdResponse<QuotationToEdit>
    {
    }
    public class QuotationSearchRequest : BaseSearchRequest
    {
        /// <summary>
        /// The search filters are a nullable state list; start and end pairs for the sending,
        /// validity and manifestation dates; an ended-before bound on the manifestation; and id
        /// arrays for quotations, creators and sellers. All of these default to null.
        /// </summary>
        public List<QuotationState>? States { get; set; }

        public DateTime? SendingDate_FilterStart { get; set; }

        public DateTime? SendingDate_FilterEnd { get; set; }

        public DateTime? ValidDate_FilterStart { get; set; }

        public DateTime? ValidDate_FilterEnd { get; set; }

        public DateTime? ManifestationDate_FilterStart { get; set; }

        public DateTime? ManifestationDate_FilterEnd { get; set; }

        public DateTime? Manifestation_FilterEndedBefore { get; set; }

        public int[] QuotationIds { get; set; }
        
        public int[] CreatorUserIds { get; set; }
        public int[] SellerUserIds { get; set; }
    }
    public class QuotationSearchResponse : BaseSearchResponse<QuotationToList>
    {
    }

    public class QuotationGenerateRequest : BaseSaveRequest<QuotationToEdit>
    {
    }
    public class QuotationGenerateResponse : BaseSaveResponse
    {
        /// <summary>
        /// Besides the base save result, generation returns the report bytes and the new quotation
        /// number.
        /// </summary>
        public byte[] OriginalReportData { get; set; }

        public string NewQuotationNumber { get; set; }
    }

    public class QuotationSetStateRequest : BaseGetByIdRequest
    {
        public QuotationState NewState { get; set; }

        public DateTime? NewStateDate { get; set; }
    }
    public class QuotationSetStateResponse : BaseResponse
    {
    }

    public class QuotationLineSetKitRequest
    {
        public int QuotationLineId { get; set; }

        /// <summary>
        /// All three kit fields are nullable, so the request can name a line with no nomenclature,
        /// kit or usage share set.
        /// </summary>
        public int? AlternateNomenclatureId { get; set; }
        public int? KitId { get; set; }
        public decimal? KitUsagePercent { get; set; }
    }
    public class QuotationLineSetKitResponse : BaseResponse
    {

    }
    
    public class QuotationSetProductionCommentRequest : BaseGetByIdRequest
    {
        public int QuotationId { get; set; }
        public string ProductionComment { get; set; }
    }
    public class QuotationSetProductionCommentResponse : BaseResponse
    {

    }
    
    

    public class QuotationGetStateRequest : BaseGetByIdRequest
    {

    }
    public class QuotationGetStateResponse : BaseResponse
    {
    }

    public class Quotation_CheckConflictsRequest
    {
        /// <summary>
        /// The whole quotation is sent, not an id.
        /// </summary>
        public QuotationToEdit Quotation { get; set; }
    }

    public class Quotation_CheckConflictsResponse : BaseResponse
    {
        /// <summary>
        /// Nullable list, so a reply may hold no conflict list at all.
        /// </summary>
        public List<QuotationLineConflictToList>? Conflicts { get; set; }
    }
    
    #region NomenclatureAppFile

    public class QuotationNomenclatureAppFilesSearchRequest
    {
        public int[] NomenclaturesIds { get; set; }
    }
    public class QuotationNomenclatureAppFilesSearchResponse : BaseResponse
    {
        public IEnumerable<QuotationNomenclatureAppFileToList> Items { get; set; }
    }
    #endregion
}
