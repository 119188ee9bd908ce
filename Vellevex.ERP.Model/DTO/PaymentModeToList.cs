/*
 * One payment-mode row: designation, short name, usage bits and default, active and bank-detail
 * flags.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

public class PaymentModeToList : ObjectWithId {
	private int? _id;
	/// <summary>
	/// The nullable Id hides the base Id and copies each assignment into it, storing 0 when the
	/// value is null.
	/// </summary>
	public new int? Id {
		get => _id;
		set {
			_id = value;
			base.Id = value ?? 0;
		}
	}
	public string Designation { get; set; }
	public string ShortName { get; set; }
	/// <summary>
	/// <see cref="InfoProvider.DocumentPatternFlags"/>
	/// </summary>
	public long? Usage { get; set; }
	public bool IsDefault { get; set; }
	public bool IsActive { get; set; }
	public bool UseRib { get; set; }
}
