/*
 * Holds one staff member's planned operation on a quotation, with an Id mirrored from the
 * quotation and French display text.
 */
namespace Vellevex.ERP.Model.DTO;

public class QuotationStaffPlanToList : ObjectWithId {
	public new int Id => QuotationId ?? -1;
	public int? QuotationId => Quotation?.Id;
	private QuotationToList _quotation;
	public QuotationToList Quotation {
		get => _quotation;
		set {
			_quotation = value;
			// Keeps the base Id in step with the quotation, set to -1 when the quotation is null.
			base.Id = Id;
		}
	}
	public StaffToList Staff { get; set; }
	public bool IsPreparation { get; set; }
	public bool IsMontage { get; set; }
	public bool IsDemontage { get; set; }
	public bool IsManager { get; set; }
	public DateTime? PlanDate { get; set; }
	public string Operation {
		get {
			var res = "Inconnu";
			// The flags are checked in this order, so the first true one wins; IsManager plays no
			// part.
			if (IsPreparation) res = "Préparation";
			else if (IsMontage) res = "Montage";
			else if (IsDemontage) res = "Démontage";
			return res;
		}
	}
	public string PlanDisplayText {
		get {
			var text = $"{Operation} ";
			if (Quotation is not null) text += $"{(IsPreparation ? "pour" : "à")} {Quotation.Delivery_City_Display}";
			// Trim removes the trailing space left when there is no quotation.
			return text.Trim();
		}
	}
}
