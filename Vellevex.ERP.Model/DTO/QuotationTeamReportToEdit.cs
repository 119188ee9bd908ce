/*
 * Team version of the report edit model: the shared report fields plus the staff plans, a
 * Chauffeurs list of integers, and a list of individual report edit models.
 */
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.Model.DTO;

public class QuotationTeamReportToEdit : ReportToEditBase
{
    public List<QuotationStaffPlanToList>? StaffPlans { get; set; }
    public List<int> Chauffeurs { get; set; } = [];
    public List<QuotationReportToEdit>? Reports { get; set; }

    /// <summary>
    /// Rebuilt on every read. It takes each plan's Staff (a new StaffToList when that is missing),
    /// keeps the first entry for each Id, then drops any Id not above zero. A null StaffPlans gives
    /// an empty list.
    /// </summary>
    public List<StaffToList> Staffs => StaffPlans?
        .Select(o => o.Staff ?? new StaffToList())
        .DistinctBy(o => o.Id)
        .Where(o => o.Id > 0)
        .ToList()
        ?? Array.Empty<StaffToList>().ToList();
}
