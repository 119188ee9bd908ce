/*
 * Search requests and responses for events and for article and staff planning over a date range.
 * Each request carries DateDebut, DateFin and a list of quotation states. The planning responses
 * add lookup lists (nomenclatures, kits, staff, staff plans) beside the base result items.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Evenement
{
    public class EvenementSearchRequest 
    {
        public DateTime DateDebut { get; set; }
        public DateTime DateFin { get; set; }
        /// <summary>
        /// This list has no initializer, so it is null until a caller sets it.
        /// </summary>
        public List<QuotationState> States { get; set; }


    }

    public class EvenementSearchResponse : BaseSearchResponse<EvenementToList>
    {
    }

    public class PlanArticleSearchRequest
    {
        public DateTime DateDebut { get; set; }
        public DateTime DateFin { get; set; }
        public List<QuotationState> States { get; set; }
    }

    public class PlanArticleSearchResponse : BaseSearchResponse<EvenementArticleToList>
    {
        public List<NomenclatureToList> Nomenclatures { get; set; }
        public List<KitToList> Kits { get; set; }
        public List<StaffToList> Staffs { get; set; }
    }

    public class PlanStaffSearchRequest
    {
        public DateTime DateDebut { get; set; }
        public DateTime DateFin { get; set; }
        public List<QuotationState> States { get; set; }
        /// <summary>
        /// Declared as a field rather than a property, with no initializer, so it is null until
        /// assigned.
        /// </summary>
        public Int32[] StaffProfileIds;
    }

    public class PlanStaffSearchResponse : BaseSearchResponse<EvenementToList>
    {
        public List<StaffToList> Staffs { get; set; }
        public List<QuotationStaffPlanToList> StaffPlans { get; set; }
    }

}
