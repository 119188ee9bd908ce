/*
 * Drives a price-simulation form for a nomenclature: it builds or receives a simulation item,
 * fills in its date-dependent costs from the service layer, and exposes commands for kit
 * assignment, resetting manual overrides and managing extra costs. The constructors only store
 * their inputs. RefreshCoreAsync, called by OnLoadedAsync, turns those inputs into ItemToEdit,
 * applies any period override, fetches costs through RefreshCostsAsync and assigns the default
 * kit. Kit changes go through AffectKit so that SelectedKit and the item's kit state move
 * together. For a simulation that already has an id, a kit choice in SelectKit and a kit usage
 * change in non-editable mode are also sent to the service straight away, apart from the full save
 * in SaveCoreAsync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;
using NLog;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Desktop.Shared.Providers;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
	public partial class NomenclatureSimulationViewModel : FormViewModelBase<BNomenclatureToSimulate>
	{
		public override Geometry ViewGeometry => ViewModel.Base.ViewModelBase.FindGeometry("Calculator")!;
		public override string ViewTitle => "Simulation tarifaire";
		public override string ViewSubtitle => ItemToEdit?.Name ?? "";
		/// <summary>
		/// The per-instance GUID gives each open simulation its own key, even when two instances
		/// show the same nomenclature.
		/// </summary>
		public override string ViewModelKey => this.GetType().Name + "-" + ViewModelGuid;

		public KitsProvider KitsProvider { get; private set; }

		/// <summary>
		/// Pending load inputs recorded by the constructors; RefreshCoreAsync reads them to build
		/// ItemToEdit. At most one of the two nomenclature sources is set, depending on which
		/// constructor ran.
		/// </summary>
		private BNomenclatureToEdit? NomenclatureToLoad { get; set; }
		private BNomenclatureToSimulate? NomenclatureToSimulateToLoad { get; set; }
		private DateTime? StartDateToLoad { get; set; }
		private DateTime? EndDateToLoad { get; set; }
		private bool IsNotEditable { get; set; }
		/// <summary>
		/// Only the constructor taking a BNomenclatureToEdit sets this; when set, it takes
		/// precedence over the item's own KitId in RefreshCoreAsync.
		/// </summary>
		private int? KitId { get; set; }
		private string ViewModelGuid { get; set; } = Guid.NewGuid().ToString();

		private ObservableCollection<BArticleInNomenclatureToEdit> _selectedArticles;
		public ObservableCollection<BArticleInNomenclatureToEdit> SelectedArticles
		{
			get => _selectedArticles;
			set
			{
				// The handler is attached only when the field goes from null to a collection, so
				// just the first assigned collection gets it; a later replacement collection is
				// stored without it.
				bool create = _selectedArticles == null && value != null;
				SetProperty(ref _selectedArticles, value);
				if (create && _selectedArticles != null)
					_selectedArticles.CollectionChanged += HandleSelectedArticlesChanged;
				OnPropertyChanged(nameof(SelectedArticles));
			}
		}
		/// <summary>
		/// Re-raises PropertyChanged for the whole collection on every add or remove, so bindings
		/// on SelectedArticles re-evaluate when its contents change.
		/// </summary>
		private void HandleSelectedArticlesChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			OnPropertyChanged(nameof(SelectedArticles));
		}

		public ObservableCollection<StaffProfileToList> StaffProfiles { get; set; } = [];
		public ObservableCollection<VehicleToList> Vehicles { get; set; } = [];

		/// <summary>
		/// Used when starting from a nomenclature; the simulation item is built later in
		/// RefreshCoreAsync, not here.
		/// </summary>
		public NomenclatureSimulationViewModel(BNomenclatureToEdit nomenclatureToEdit, bool isNotEditable, int? kitId = null, DateTime? startDate = null, DateTime? endDate = null)
		{
			SelectedArticles = [];

			NomenclatureToLoad = nomenclatureToEdit;
			StartDateToLoad = startDate;
			EndDateToLoad = endDate;
			// The kits provider is scoped to the nomenclature's id; the other constructor scopes
			// it to the simulation's NomenclatureId.
			KitsProvider = new KitsProvider(_serviceManager, nomenclatureToEdit.Id);
			IsNotEditable = isNotEditable;
			KitId = kitId;
		}

		public NomenclatureSimulationViewModel(BNomenclatureToSimulate nomenclatureToSimulate, bool isNotEditable, DateTime? startDate = null, DateTime? endDate = null)
		{
			SelectedArticles = [];

			NomenclatureToSimulateToLoad = nomenclatureToSimulate;
			StartDateToLoad = startDate;
			EndDateToLoad = endDate;
			KitsProvider = new KitsProvider(_serviceManager, nomenclatureToSimulate.NomenclatureId);
			IsNotEditable = isNotEditable;
		}

		/// <summary>
		/// Every item property change refreshes the can-execute state of the three item-dependent
		/// commands before the specific cases below.
		/// </summary>
		public override void OnItemToEditPropertyChanged(PropertyChangedEventArgs e)
		{
			AddOtherCostCommand.NotifyCanExecuteChanged();
			ResetCalculationBaseCommand.NotifyCanExecuteChanged();
			ResetLunchPrimeCommand.NotifyCanExecuteChanged();

			if (e.PropertyName == nameof(ItemToEdit.SimulationDate))
			{
				RefreshCostsCommand.Execute(null);
			}

			// In non-editable mode a kit usage change is persisted at once through SaveKitUsage,
			// which does nothing until the simulation has an id.
			if (e.PropertyName == nameof(ItemToEdit.KitUsagePercent) && IsNotEditable)
			{
				SaveKitUsageCommand.Execute(null);
			}
		}

		/// <summary>
		/// A nomenclature to load is turned into a new simulation, using the full staff profile and
		/// vehicle lists; a ready simulation is used as is. Both paths fetch costs before the
		/// period override and kit assignment below. The returned value carries nothing.
		/// </summary>
		protected override async Task<dynamic> RefreshCoreAsync()
		{
			if (NomenclatureToLoad is not null)
			{
				var staffProfiles = await _serviceManager.StaffProfileSearchAsync(null, true);
				var vehicles = await _serviceManager.VehicleSearchAsync(null, true);
				ItemToEdit = new BNomenclatureToSimulate(NomenclatureToLoad, staffProfiles?.Items?.ToList(), vehicles?.Items?.ToList());
				ItemToEdit.IsNotEditable = IsNotEditable;
				await RefreshCostsAsync();
			}
			else if (NomenclatureToSimulateToLoad is not null)
			{
				ItemToEdit = NomenclatureToSimulateToLoad;
				ItemToEdit.IsNotEditable = IsNotEditable;
				await RefreshCostsAsync();
			}

			if (ItemToEdit is not null)
			{
				// Override (mainly for period selection)
				if (StartDateToLoad.HasValue)
				{
					ItemToEdit.SimulationDate = StartDateToLoad;

					// End date is inclusive: start on the 3rd and end on the 5th gives 2 days of
					// difference plus 1, a duration of 3.
					if (EndDateToLoad.HasValue)
						ItemToEdit.SimulationDuration = (decimal)(EndDateToLoad.Value.Date - StartDateToLoad.Value.Date).TotalDays + 1;
				}

				// For nomenclatures and simulations of nomenclature : affect the appropriate kit to nomenclature by default
				int? kitId = KitId ?? ItemToEdit.KitId;
				if (kitId != null)
				{
					// Looks the kit up by its single id; if nothing comes back, AffectKit still
					// runs with null.
					var kit = (await _serviceManager.KitSearchAsync(null, null, new[] { kitId.Value }))?.Items?.FirstOrDefault();
					AffectKit(kit);
				}
			}
			// Reload availability depends on ItemToEdit and its IsNotEditable flag, both set only
			// now.
			ReloadNomenclatureCommand.NotifyCanExecuteChanged();

			return null!;
		}

		/// <summary>
		/// Without a simulation date nothing is fetched, since every cost lookup below is dated.
		/// Each fetched value overwrites the item's value only when the service returns one.
		/// </summary>
		[RelayCommand]
		private async Task RefreshCostsAsync()
		{
			if (ItemToEdit?.SimulationDate == null)
				return;

			// StaffProfileCosts
			if (ItemToEdit?.StaffProfilesInNomenclature != null)
			{
				// Duplicate staff profiles are collapsed so the service is asked once per profile.
				var staffProfileIds = ItemToEdit?.StaffProfilesInNomenclature?.Where(o => o.StaffProfile != null).Select(o => o.StaffProfile?.Id ?? -1).Distinct().ToList();
				if (staffProfileIds != null && staffProfileIds.Any() && ItemToEdit != null)
				{
					var costs = await _serviceManager.StaffProfileCostsForSimulationAsync(ItemToEdit.SimulationDate!.Value, staffProfileIds);
					if (costs != null)
						foreach (var staffProfileInNomenclature in ItemToEdit.StaffProfilesInNomenclature)
						{
							// Costs are matched back by staff profile id; a line with no matching
							// cost keeps its previous hour cost and start date.
							var costForStaffProfile = costs.FirstOrDefault(o => o.StaffProfileId == staffProfileInNomenclature.StaffProfile?.Id);
							if (costForStaffProfile != null)
							{
								staffProfileInNomenclature.HourCost = costForStaffProfile.HourCost;
								staffProfileInNomenclature.HourCostStartDate = costForStaffProfile.StartDate;
							}
						}
				}
			}

			// FuelCosts
			if (ItemToEdit?.VehiclesInNomenclature != null)
			{
				// Fuel costs depend on the fuel type, not on the vehicle, so one lookup per
				// distinct type serves every vehicle using it.
				var fuelTypes = ItemToEdit?.VehiclesInNomenclature?.Where(o => o.Vehicle != null).Select(o => o.Vehicle?.FuelType ?? FuelType.Diesel).Distinct().ToList();
				if (fuelTypes != null && fuelTypes.Any() && ItemToEdit != null)
				{
					var costs = await _serviceManager.FuelCostsForSimulationAsync(ItemToEdit.SimulationDate!.Value, fuelTypes);
					if (costs != null)
						foreach (var vehicleInNomenclature in ItemToEdit.VehiclesInNomenclature)
						{
							var costForVehicle = costs.FirstOrDefault(o => o.FuelType == vehicleInNomenclature.Vehicle?.FuelType);
							if (costForVehicle != null)
							{
								vehicleInNomenclature.FuelUnitCost = costForVehicle.UnitCost;
								vehicleInNomenclature.FuelCostStartDate = costForVehicle.StartDate;
							}
						}
				}
			}

			// LunchCost
			var lunchCost = await _serviceManager.LunchCostForSimulationAsync(ItemToEdit?.SimulationDate ?? DateTime.Now);
			if (ItemToEdit != null && lunchCost != null)
				ItemToEdit.LunchPrimePrice = lunchCost.Cost;

			// MarginRate
			var marginRate = await _serviceManager.MarginRateForSimulationAsync(ItemToEdit?.SimulationDate ?? DateTime.Now);
			if (ItemToEdit != null && marginRate != null)
				ItemToEdit.MarginRate = marginRate.Rate;

			// KilometerRate
			var kilometerRate = await _serviceManager.KilometerRateForSimulationAsync(ItemToEdit?.SimulationDate ?? DateTime.Now);
			if (ItemToEdit != null && kilometerRate != null)
				ItemToEdit.PonderationKmVellevex = kilometerRate.Rate;
		}

		/// <summary>
		/// Loading runs the same path as a refresh, so the stored constructor inputs are applied
		/// when the view loads.
		/// </summary>
		protected override async Task OnLoadedAsync()
		{
			await RefreshCoreAsync();
		}

		protected override async Task<BaseSaveResponse> SaveCoreAsync()
		{
			// When there is no item, a failed response carrying a message is returned instead of
			// calling the service.
			if (ItemToEdit is not null)
				return await _serviceManager.NomenclatureSimulationSaveAsync(ItemToEdit!);
			else
				return new EmptyBaseSaveResponse("ItemToEdit is null and it should not be !");
		}

		/// <summary>
		/// Fetches the current nomenclature and the full staff profile and vehicle lists, merges
		/// them into the existing simulation, then re-fetches costs for its date.
		/// </summary>
		[RelayCommand(CanExecute = nameof(CanReloadNomenclature))]
		public async Task ReloadNomenclature()
		{
			if (ItemToEdit?.NomenclatureId is not null)
			{
				var staffProfiles = await _serviceManager.StaffProfileSearchAsync(null, true);
				var vehicles = await _serviceManager.VehicleSearchAsync(null, true);
				BNomenclatureToEdit? nomenclatureToEdit = await _serviceManager.NomenclatureGetForEditAsync(ItemToEdit.NomenclatureId);
				if (nomenclatureToEdit is not null)
				{
					ItemToEdit!.ReloadNomenclature(nomenclatureToEdit, staffProfiles?.Items?.ToList(), vehicles?.Items?.ToList());
					await RefreshCostsAsync();
				}
			}
		}

		private bool CanReloadNomenclature()
		{
			return ItemToEdit != null && !ItemToEdit.IsNotEditable;
		}

		private KitToList? selectedKit;
		public KitToList? SelectedKit
		{
			get => selectedKit;
			set => AffectKit(value);
		}

		private AsyncRelayCommand? selectKitCommand;
		/// <summary>
		/// The command is created lazily on first access and reused after that.
		/// </summary>
		public AsyncRelayCommand SelectKitCommand => selectKitCommand ?? (selectKitCommand = new AsyncRelayCommand(SelectKit, CanSelectKit));
		private bool CanSelectKit() { return true; }
		public async Task SelectKit()
		{
			if (ItemToEdit != null)
			{
				// The kit dialog is limited to the simulation's nomenclature and its alternate
				// nomenclature, whichever are set.
				var nomenclatureIds = new List<int>();
				if (ItemToEdit.NomenclatureId.HasValue)
					nomenclatureIds.Add(ItemToEdit.NomenclatureId.Value);
				if (ItemToEdit.AlternateNomenclatureId.HasValue)
					nomenclatureIds.Add(ItemToEdit.AlternateNomenclatureId.Value);

				var startDate = ItemToEdit.SimulationDate;
				DateTime? endDate = null;
				// Converts the inclusive duration back to an end date: start on the 3rd with
				// duration 3 gives AddDays(2), the 5th.
				if (startDate != null && ItemToEdit.SimulationDuration != null)
					endDate = startDate.Value.Date.AddDays((double)(ItemToEdit.SimulationDuration.Value - 1));

				var kit = await ViewModelBase.ShowAsDialogAsync<KitSelectView>(new KitSelectViewModel(null, nomenclatureIds.ToArray(), availabilityCheckDateBegin: startDate, availabilityCheckDateEnd: endDate));
				{
					// Anything other than a list result leaves the kit unchanged; a list with no
					// KitToList entry yields null and clears the kit.
					if (kit is List<dynamic> list && list != null)
					{
						var kitSelected = list.OfType<KitToList>().FirstOrDefault();
						// Only a simulation already stored has its kit updated on the service
						// here; an unsaved one only changes locally through AffectKit.
						if (ItemToEdit.NomenclatureSimulationId != null)
						{
							int? kitNomenclatureId = null;
							int? kitId = null;
							if (kitSelected != null)
							{
								kitId = kitSelected.Id;
								int? kitSelectedNomenclatureId = kitSelected.Nomenclature?.Id;
								// The alternate nomenclature is recorded only when the kit belongs
								// to another nomenclature. With simulation nomenclature 10 and a
								// kit of nomenclature 12, id 7, the call sends 12 and 7; a kit of
								// nomenclature 10 sends null and its id.
								if (kitSelectedNomenclatureId != ItemToEdit.NomenclatureId)
									kitNomenclatureId = kitSelected.Nomenclature?.Id;
							}

							// The service is called only when the kit or the alternate
							// nomenclature actually differs from the item's current values.
							if (kitId != ItemToEdit.KitId || kitNomenclatureId != ItemToEdit.AlternateNomenclatureId)
								await _serviceManager.NomenclatureSimulationSetKitAsync(ItemToEdit.NomenclatureSimulationId.Value, kitNomenclatureId, kitId);
						}

						AffectKit(kitSelected);
					}
				}
			}
			// The chosen kit may have changed KitId, which decides whether RemoveKit can run.
			RemoveKitCommand?.NotifyCanExecuteChanged();
		}

		/// <summary>
		/// The selection field and the item's kit are updated only when an item exists, but
		/// PropertyChanged is raised in every case so bindings re-read SelectedKit.
		/// </summary>
		private void AffectKit(KitToList? kit)
		{
			if (ItemToEdit != null)
			{
				SetProperty(ref selectedKit, kit);
				ItemToEdit.AffectKitForSimulation(kit);
			}
			OnPropertyChanged(nameof(SelectedKit));
		}

		private RelayCommand? removeKitCommand;
		public new RelayCommand RemoveKitCommand => removeKitCommand ?? (removeKitCommand = new RelayCommand(RemoveKit, CanRemoveKit));
		private bool CanRemoveKit()
		{
			return ItemToEdit != null && ItemToEdit.KitId != null;
		}
		/// <summary>
		/// The selection is cleared even without an item; the item's kit is removed only when one
		/// is assigned.
		/// </summary>
		public new void RemoveKit()
		{
			SetProperty(ref selectedKit, null);
			if (ItemToEdit != null)
			{
				if (ItemToEdit.KitId != null)
				{
					ItemToEdit.RemoveKitFromSimulation();
				}
			}
			OnPropertyChanged(nameof(SelectedKit));
		}

		private RelayCommand<BStaffProfileInNomenclatureToSimulate>? resetStaffProfileCommand;
		public RelayCommand<BStaffProfileInNomenclatureToSimulate> ResetStaffProfileCommand => resetStaffProfileCommand ?? (resetStaffProfileCommand = new RelayCommand<BStaffProfileInNomenclatureToSimulate>(ResetStaffProfile, CanResetStaffProfile));
		private bool CanResetStaffProfile(BStaffProfileInNomenclatureToSimulate staffProfile)
		{
			return ItemToEdit != null;
		}
		/// <summary>
		/// Manual overrides are set to null, except the lunch quantity, which is set to the
		/// calculated value instead.
		/// </summary>
		public void ResetStaffProfile(BStaffProfileInNomenclatureToSimulate staffProfile)
		{
			if (ItemToEdit != null && staffProfile != null)
			{
				staffProfile.ManualQuantityAssemblyHours = null;
				staffProfile.ManualQuantityDisassemblyHours = null;
				staffProfile.ManualHourCost = null;
				staffProfile.ManualHasLunchPrime = null;
				staffProfile.ManualLunchQuantity = staffProfile.CalculatedLunchQuantity;
			}
		}

		private RelayCommand<BVehicleInNomenclatureToSimulate>? resetVehicleCommand;
		public RelayCommand<BVehicleInNomenclatureToSimulate> ResetVehicleCommand => resetVehicleCommand ?? (resetVehicleCommand = new RelayCommand<BVehicleInNomenclatureToSimulate>(ResetVehicle, CanResetVehicle));
		private bool CanResetVehicle(BVehicleInNomenclatureToSimulate vehicle)
		{
			return ItemToEdit != null;
		}
		public void ResetVehicle(BVehicleInNomenclatureToSimulate vehicle)
		{
			if (ItemToEdit != null && vehicle != null)
			{
				vehicle.ManualJourneyQuantity = null;
				vehicle.ManualFuelUnitCost = null;
			}
		}

		private RelayCommand<BOtherCostToSimulate>? resetOtherCostCommand;
		public RelayCommand<BOtherCostToSimulate> ResetOtherCostCommand => resetOtherCostCommand ?? (resetOtherCostCommand = new RelayCommand<BOtherCostToSimulate>(ResetOtherCost, CanResetOtherCost));
		private bool CanResetOtherCost(BOtherCostToSimulate cost)
		{
			return ItemToEdit != null;
		}
		public void ResetOtherCost(BOtherCostToSimulate cost)
		{
			if (ItemToEdit != null && cost != null)
			{
				cost.ManualDesignation = null;
				cost.ManualCost = null;
			}
		}

		[RelayCommand(CanExecute = nameof(CanResetLunchPrime))]
		public void ResetLunchPrime()
		{
			if (ItemToEdit != null)
			{
				ItemToEdit.ManualLunchPrimePrice = null;
				ItemToEdit.ManualLunchPrimeTotalQuantity = null;
			}
		}
		private bool CanResetLunchPrime() { return ItemToEdit != null; }

		[RelayCommand(CanExecute = nameof(CanResetCalculationBase))]
		public void ResetCalculationBase()
		{
			if (ItemToEdit != null)
			{
				ItemToEdit.ManualMarginRate = null;
				ItemToEdit.ManualBasePrice = null;
				ItemToEdit.ManualDepreciationPerSurfacePerDay = null;
				ItemToEdit.ManualMaintenanceCostPerSurface = null;
			}
		}
		private bool CanResetCalculationBase() { return ItemToEdit != null; }

		[RelayCommand(CanExecute = nameof(CanAddOtherCost))]
		public void AddOtherCost()
		{
			if (ItemToEdit != null && ItemToEdit.OtherCosts != null)
			{
				// A new cost goes in just before the last entry, so the last one stays at the end:
				// with 3 entries it is inserted at index 2.
				if (ItemToEdit.OtherCosts.Any())
					ItemToEdit.OtherCosts?.Insert(ItemToEdit.OtherCosts.Count - 1, new BOtherCostToSimulate());
				else
					ItemToEdit.OtherCosts?.Add(new BOtherCostToSimulate());
			}
		}
		private bool CanAddOtherCost() { return ItemToEdit != null; }

		/// <summary>
		/// A cost with an Id is only deactivated so it can be restored with UnDeleteOtherCost; one
		/// without an Id is removed from the list outright.
		/// </summary>
		[RelayCommand(CanExecute = nameof(CanDeleteOtherCost))]
		public void DeleteOtherCost(BOtherCostToSimulate cost)
		{
			if (cost != null)
			{
				if (cost.Id != null)
				{
					cost.IsActiveForSimulation = false;
					DeleteOtherCostCommand.NotifyCanExecuteChanged();
					UnDeleteOtherCostCommand.NotifyCanExecuteChanged();
				}
				else if (ItemToEdit != null && ItemToEdit.OtherCosts != null && ItemToEdit.OtherCosts.Contains(cost))
				{
					ItemToEdit.OtherCosts.Remove(cost);
				}
			}
		}
		/// <summary>
		/// Only active costs can be deleted, the exact opposite of CanUnDeleteOtherCost, so for a
		/// given cost at most one of the two commands is enabled.
		/// </summary>
		private bool CanDeleteOtherCost(BOtherCostToSimulate cost)
		{
			return ItemToEdit != null
				&& (cost?.IsActiveForSimulation ?? false)
				;
		}

		private RelayCommand<BOtherCostToSimulate>? unDeleteOtherCostCommand;
		public RelayCommand<BOtherCostToSimulate> UnDeleteOtherCostCommand => unDeleteOtherCostCommand ?? (unDeleteOtherCostCommand = new RelayCommand<BOtherCostToSimulate>(UnDeleteOtherCost, CanUnDeleteOtherCost));
		private bool CanUnDeleteOtherCost(BOtherCostToSimulate cost)
		{
			if (cost != null && !cost.IsActiveForSimulation)
				return true;
			return false;
		}
		public void UnDeleteOtherCost(BOtherCostToSimulate cost)
		{
			if (cost != null)
			{
				cost.IsActiveForSimulation = true;
				DeleteOtherCostCommand.NotifyCanExecuteChanged();
				UnDeleteOtherCostCommand.NotifyCanExecuteChanged();
			}
		}

		private AsyncRelayCommand? saveKitUsageCommand;
		public AsyncRelayCommand SaveKitUsageCommand => saveKitUsageCommand ?? (saveKitUsageCommand = new AsyncRelayCommand(SaveKitUsage, CanSaveKitUsage));
		private bool CanSaveKitUsage() { return true; }
		/// <summary>
		/// Sends just the kit usage percentage, and only for a simulation that already has an id.
		/// </summary>
		public async Task SaveKitUsage()
		{
			if (ItemToEdit != null && ItemToEdit.NomenclatureSimulationId.HasValue)
			{
				await _serviceManager.NomenclatureSimulationSaveKitUsageAsync(ItemToEdit.NomenclatureSimulationId.Value, ItemToEdit.KitUsagePercent);
			}
		}
		
		private AsyncRelayCommand? testSaveCommand;
		public AsyncRelayCommand TestSaveCommand => testSaveCommand ?? (testSaveCommand = new AsyncRelayCommand(TestSave, CanTestSave));
		private bool CanTestSave() { return true; }
		/// <summary>
		/// Saves through the same service call as SaveCoreAsync, but the response is not used.
		/// </summary>
		public async Task TestSave()
		{
			if (ItemToEdit != null)
			{
				var simRes = await _serviceManager.NomenclatureSimulationSaveAsync(ItemToEdit);
			}
		}
	}
}
