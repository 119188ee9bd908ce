/*
 * Edits the staff assignments for one plan date. The constructor keeps only preparation, assembly
 * and disassembly events, plus three flags for which of those kinds to show. A refresh loads the
 * day's staff, counts each person's existing assignments, and rebuilds ItemToEdit as plans per
 * quotation, each listing every staff member with those already assigned marked selected. Commands
 * add a plan for a quotation picked in a dialog or open a plan's quotation, and saving sends
 * ItemToEdit to the service.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.Model.Service.Staff;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;
using System.Threading.Tasks;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class QuotationStaffPlanEditViewModel
	: FormViewModelBase<BQuotationStaffPlansToEdit>
{

	/// <summary>
	/// Fixed at construction and used for the subtitle, both searches and every new plan.
	/// </summary>
	private readonly DateTime PlanDate;

	[ObservableProperty]
	private List<BPlanGeneral_Evenement> events;

	[ObservableProperty]
	private bool showPreparations;
	[ObservableProperty]
	private bool showMontages;
	[ObservableProperty]
	private bool showDemontages;

	[ObservableProperty]
	private List<StaffToListWithUsage>? staffs;


	public override string ViewTitle
	{
		get
		{
			return "Planification du personnel";
		}
	}

	public override string ViewSubtitle
	{
		get
		{
			return $"Liste des affectation pour le {PlanDate:dddd dd MMMM yyyy}"
				+ $" - {this.Operations}";
		}
	}

	public override System.Windows.Media.Geometry ViewGeometry
    {
        get
        {
            return FindGeometry("MapMarkerAccountOutline");
        }
    }

    /// <summary>
    /// Joins the shown kinds with " | ": all three flags give "Préparations | Montages |
    /// Démontages", and none gives an empty string.
    /// </summary>
    private string Operations
    {
		get
		{

			List<string> operations = new List<string>([]);

			if(ShowPreparations)
			{
				operations.Add("Préparations");
			}
			if (ShowMontages)
			{
    			operations.Add("Montages");
			}
			if (ShowDemontages)
			{
    			operations.Add("Démontages");
			}

			return string.Join(" | ", operations);
		}
    }

    public QuotationStaffPlanEditViewModel(
		DateTime planDate,
		List<BPlanGeneral_Evenement> events,
		bool showMontages = true,
		bool showDemontages = true,
		bool showPreparations = true
	)
	{

		this.PlanDate = planDate;
		// Copies only events flagged as preparation, montage or demontage, so later loops see no
		// other kind.
		this.Events = new List<BPlanGeneral_Evenement>(
			events.Where(o=>o.IsMontage || o.IsDemontage || o.IsPreparation)
		);
		this.ShowMontages = showMontages;
		this.ShowDemontages = showDemontages;
		this.ShowPreparations = showPreparations;

		// The subtitle depends on the date and the three flags, and setting those properties does
		// not raise its change on its own.
		this.OnPropertyChanged(nameof(ViewSubtitle));
	}


	#region Override
	private async Task RefreshStaffsAsync()
	{
		// Asks for staff over a single day (from and to are both the date part of PlanDate),
		// sorted by last name.
		var resp = await _serviceManager.StaffSearchAsync(
			dateFrom: this.PlanDate.Date,
			dateTo: this.PlanDate.Date,
			staffTypeIds: null,
			pagination: new PaginationRequest()
			{
				SortColumn = nameof(StaffToList.LastName)
			}
		);

		// A null response or null item list yields an empty list, not null.
		this.Staffs = new List<StaffToListWithUsage>(
			(resp?.Items ?? [])
				.Select(o => new StaffToListWithUsage(o))
		);
	}

	protected override async Task<object?> RefreshCoreAsync()
	{
		// Order matters: the plan refresh reads Staffs for each person's count and for the
		// unselected entries.
		await this.RefreshStaffsAsync();
		await this.RefreshStaffPlanAsync();
		return await Task.FromResult(Task.CompletedTask);
	}

	private async Task RefreshStaffPlanAsync()
	{
		var resp = await _serviceManager.QuotationStaffPlanSearchAsync(
			planDate: this.PlanDate,
			pagination: null
		);

		// If the search returns nothing, ItemToEdit and the counts keep their previous values.
		if (resp is not null && resp.Items is not null)
		{
			if(this.Staffs is not null)
			{
				foreach(var staff in this.Staffs)
				{
					// Each of the day's rows for this person adds one per kind flag set; for
					// example, a row that is both montage and demontage plus a preparation row
					// gives 3.
					staff.AdditionalCount = resp.Items
						.Where(o=> o.Staff is not null && o.Staff.Id == staff.Staff.Id)
						.Sum(o=>
							(o.IsPreparation ? 1 : 0)
							+(o.IsMontage ? 1 : 0)
							+(o.IsDemontage ? 1 : 0)
						);
				}
			}

			// Rebuilt from scratch on every refresh, so unsaved changes to the previous plans are
			// dropped.
			this.ItemToEdit = new BQuotationStaffPlansToEdit();

			if (this.Events is not null)
			{
				foreach (var eventTohandle in this.Events)
				{
					List<QuotationStaffPlanToList> items = new List<QuotationStaffPlanToList>();
					// An event pulls rows for its quotation only for kinds it has that are also
					// shown.
					if (eventTohandle.IsPreparation && this.ShowPreparations)
					{
						items.AddRange( resp.Items.Where( o =>
							o.Quotation?.Id == eventTohandle.QuotationId  &&  o.IsPreparation
						));
					}
					if (eventTohandle.IsMontage && this.ShowMontages)
					{
						items.AddRange( resp.Items.Where( o =>
							o.Quotation?.Id == eventTohandle.QuotationId && o.IsMontage
						));
					}
					if (eventTohandle.IsDemontage && this.ShowDemontages)
					{
						items.AddRange( resp.Items.Where( o =>
							o.Quotation?.Id == eventTohandle.QuotationId && o.IsDemontage
						));
					}

					foreach (var item in items)
					{
						// Rows with no quotation cannot be matched to a plan and are skipped.
						if (item.Quotation is null)
						{
							continue;
						}

						// Matches on quotation id and date when at least one of the three flags is
						// equal, both false included, so a montage row and a demontage row for the
						// same quotation share one plan.
						var plan = this.ItemToEdit.Items.FirstOrDefault(o =>
							o.Quotation.Id == item.Quotation.Id
							&& o.PlanDate == item.PlanDate
							&& (o.IsMontage == item.IsMontage || o.IsDemontage == item.IsDemontage || o.IsPreparation == item.IsPreparation)
						);
						if (plan is null)
						{
							// The new plan's kinds come from the event, while its Id and manager
							// flag come from the row; a row without a date falls back to PlanDate.
							plan = new BQuotationStaffPlanToEdit(this.PlanDate, item.Quotation)
							{
								Id = item.Id,
								IsPreparation = eventTohandle.IsPreparation,
								IsMontage = eventTohandle.IsMontage,
								IsDemontage = eventTohandle.IsDemontage,
								PlanDate = item.PlanDate ?? this.PlanDate,
								IsManager = item.IsManager,
							};

							this.ItemToEdit.Items.Add(plan);
						}

						// Each person is added once per plan even when several rows name them.
						if (
							item.Staff is not null
							&& !plan.Staffs.Any(
								o => o?.Id == item.Staff.Id
							)
						)
						{

							// The count is null when the person is not in the day's staff list.
							var staff = this.Staffs?.FirstOrDefault(o => o.Staff.Id == item.Staff.Id);

							// on ajoute chaque personnel
							plan.Staffs.Add(new BStaffAffectationForQuotationToEdit(
								item.Staff,
								isSelected: true,
								isManager: item.IsManager,
								additionalCount: staff?.AdditionalCount
							));
						}
					}

				}

				// on ajoute chaque personnel restant
				if(this.Staffs is not null)
				{
					// Every plan then receives all remaining staff as unselected entries, so each
					// shows the full list.
					foreach (var plan in this.ItemToEdit.Items)
					{
						foreach (var staff in this.Staffs)
						{
							if (!plan.Staffs.Any(o => o?.Id == staff.Staff.Id))
							{
								plan.Staffs.Add(new BStaffAffectationForQuotationToEdit(
									staff.Staff,
									isSelected: false,
									isManager: false,
									additionalCount: staff.AdditionalCount
								));
							}
						}

						// Replaced by a new collection sorted by first name, then last name.
						plan.Staffs = new System.Collections.ObjectModel.ObservableCollection<BStaffAffectationForQuotationToEdit>(
							plan.Staffs.OrderBy(o => o.ItemToSelect?.FirstName).ThenBy(o => o.ItemToSelect?.LastName)
						);
					}
				}
			}
		}
	}

	protected override async Task<BaseSaveResponse> SaveCoreAsync()
	{
		// With no ItemToEdit, no service call is made and an empty response with a null id is
		// returned.
		return this.ItemToEdit is not null
			? await _serviceManager.QuotationStaffPlanSaveAsync(this.ItemToEdit)
			: new EmptyBaseSaveResponse((int?)null);
	}
	#endregion

	#region Private Methods
	[RelayCommand]
	private async Task AddPlanAsync()
	{
		if (this.ItemToEdit is not null)
		{
			// Cancelling the dialog leaves the plans unchanged.
			var quot = await SelectQuotationAsync();
			if (quot is null)
			{
				return;
			}

			var resp = await _serviceManager.QuotationStaffPlanSearchAsync(
				planDate: this.PlanDate,
				pagination: PaginationRequest.Empty
			);

			if (this.Staffs is not null && resp is not null && resp.Items is not null)
			{
				// The plan takes its kinds from the current flags, has no Id, and lists every
				// staff member unselected.
				var plan = new BQuotationStaffPlanToEdit(this.PlanDate, quot)
				{
					IsDemontage = this.ShowDemontages,
					IsMontage = this.ShowMontages,
					IsPreparation = this.ShowPreparations,
					Staffs = new System.Collections.ObjectModel.ObservableCollection<BStaffAffectationForQuotationToEdit>()
				};

				foreach (var staff in this.Staffs)
				{
					if (!plan.Staffs.Any(o => o?.Id == staff.Staff.Id))
					{
						// on ajoute chaque personnel
						plan.Staffs.Add(new BStaffAffectationForQuotationToEdit(
							staff.Staff,
							isSelected: false,
							isManager: false,
							additionalCount: staff.AdditionalCount
						));
					}
				}

				// Added only when Staffs is loaded and the search above returned items.
				this.ItemToEdit.Items.Add(plan);
			}
		}
	}

	private async Task<QuotationToList?> SelectQuotationAsync()
	{
		var qvm = new QuotationSelectViewModel();
		var resp = await ShowAsDialogAsync<QuotationSelectView>(qvm, null, null);
		// Only a List<object> result counts, and its first QuotationToList is used; anything else
		// returns null.
		if (resp is not null && resp is List<object> selection)
		{
			return selection.OfType<QuotationToList>().FirstOrDefault();
		}

		return default;
	}

	[RelayCommand]
	private async Task OpenPlanAsync(BQuotationStaffPlanToEdit plan)
	{
		if (plan is not null && plan.Quotation is not null)
		{
			// Refreshes this view through the callback so changes to the quotation show here.
			await this.ShowAsWindowAsync<QuotationEditView>(new QuotationEditViewModel(
				plan.Quotation.Id,
				false
			), null, async () => await this.RefreshAsync());
		}
	}

	#endregion
	public override string ViewModelKey
	{
		get
		{
		    // Appends the short date of the first plan; with no plans, only the base key remains.
		    return base.ViewModelKey + ItemToEdit?.Items?.FirstOrDefault()?.PlanDate.ToShortDateString();
		}
	}
}
