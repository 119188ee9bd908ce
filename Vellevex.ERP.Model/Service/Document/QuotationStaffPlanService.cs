/*
 * Contracts for staff planning on quotations: saving plan entries, loading one for edit, and
 * searching them by date, quotation, staff member, staff profile and three nullable flags.
 */
using System;
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Document
{
    public class QuotationStaffPlanSaveRequest : BaseSaveRequest<QuotationStaffPlanToEdit>
    {
        /// <summary>
        /// Starts as an empty list, so callers can add several entries without creating it first.
        /// </summary>
        public List<QuotationStaffPlanToEdit> ItemsToSave { get; set; } = new List<QuotationStaffPlanToEdit>();
    }
    public class QuotationStaffPlanSaveResponse : BaseSaveResponse
    {
    }
    public class QuotationStaffPlanGetForEditRequest : BaseGetByIdRequest
    {
    }
    public class QuotationStaffPlanGetForEditResponse : BaseGetByIdResponse<QuotationStaffPlanToEdit>
    {
    }
    public class QuotationStaffPlanSearchRequest : BaseSearchRequest
    {
        public DateTime? PlanDate { get; set; }

        public int? QuotationId { get; set; }

        public int? StaffId { get; set; }

        /// <summary>
        /// These flags are nullable, so each can be left null instead of picking true or false.
        /// </summary>
        public bool? IsMontage { get; set; }

        public bool? IsDemontage { get; set; }

        public bool? IsPreparation { get; set; }

        public int[] StaffProfileIds { get; set; }
    }
    public class QuotationStaffPlanSearchResponse : BaseSearchResponse<QuotationStaffPlanToList>
    {
    }
}
