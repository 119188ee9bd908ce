/*
 * Request and response contracts for regulations. The save, get-for-edit and delete calls reuse
 * the shared base types, and the search request adds optional filters by regulation, by linked
 * invoice or quotation, and by two date ranges.
 */
using System;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Document
{
    #region Regulations

    public class RegulationSaveRequest : BaseSaveRequest<RegulationToEdit>
    {
    }
    public class RegulationSaveResponse : BaseSaveResponse
    {
    }
    public class RegulationGetForEditRequest : BaseGetByIdRequest
    {
    }
    public class RegulationGetForEditResponse : BaseGetByIdResponse<RegulationToEdit>
    {
    }
    public class RegulationDeleteRequest : BaseDeleteRequest
    {
    }
    public class RegulationDeleteResponse : BaseDeleteResponse
    {
        public RegulationDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
        {
        }
    }
    public class RegulationsSearchRequest : BaseSearchRequest
    {
        public int? RegulationId { get; set; }

        /// <summary>
        /// Reference date range; the manifestation range below uses the same pair of nullable
        /// bounds.
        /// </summary>
        public DateTime? DateRefBegin { get; set; }

        public DateTime? DateRefEnd { get; set; }

        public DateTime? ManifDateStart { get; set; }

        public DateTime? ManifDateEnd { get; set; }

        public int? InvoiceId { get; set; }

        public int? QuotationId { get; set; }
        
        /// <summary>
        /// ShowAutomatic and ShowManual start as false, the bool default, so neither is set unless
        /// the caller turns it on.
        /// </summary>
        public bool ShowAutomatic { get; set; } = false;

        public bool ShowManual { get; set; } = false;
    }
    public class RegulationsSearchResponse : BaseSearchResponse<RegulationToList>
    {
    }


    #endregion
}
