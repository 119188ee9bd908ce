/*
 * Edit model that plans one staff member on one quotation for a PlanDate, with four independent
 * flags: IsPreparation, IsMontage, IsDemontage and IsManager.
 */
namespace Vellevex.ERP.Model.DTO;

public class QuotationStaffPlanToEdit
{
    public int? Id { get; set; }
    public int QuotationId { get; set; }
    public int StaffId { get; set; }
    public DateTime PlanDate { get; set; }
    public bool IsPreparation { get; set; }
    public bool IsMontage { get; set; }
    public bool IsDemontage { get; set; }
    public bool IsManager { get; set; }
}
