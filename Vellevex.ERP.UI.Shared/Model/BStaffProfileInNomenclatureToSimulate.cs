/*
 * Holds one staff profile line of a nomenclature simulation for binding. It covers assembly and
 * disassembly hours, hour cost, the lunch-prime flag and the lunch quantity. Each of these has a
 * source value and a manual override, and a ForSimulation property reads the override first. The
 * override setters store nothing when the new value matches the source, so "personalized" means an
 * override that actually differs. The lunch quantity has a third layer: a default computed from
 * the simulated hours, which applies only when the profile grants lunch prime. After each change,
 * RaisePropertiesChanged pushes updates for all the computed and flag properties.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BStaffProfileInNomenclatureToSimulate : ObservableObject
    {
        #region Binding Properties

        private int? _nomenclatureSimulationStaffProfileId;
        public int? NomenclatureSimulationStaffProfileId
        {
            get => _nomenclatureSimulationStaffProfileId;
            set => SetProperty(ref _nomenclatureSimulationStaffProfileId, value);
        }

        private int? _nomenclatureId;
        public int? NomenclatureId
        {
            get => _nomenclatureId;
            set => SetProperty(ref _nomenclatureId, value);
        }

        /// <summary>
        /// Supplies the source lunch-prime flag read by HasLunchPrimeForSimulation,
        /// CalculatedLunchQuantity and the personalization flags.
        /// </summary>
        private StaffProfileToList? _staffProfile;
        public StaffProfileToList? StaffProfile
        {
            get => _staffProfile;
            set => SetProperty(ref _staffProfile, value);
        }

        private decimal? _quantityAssemblyHours;
        public decimal? QuantityAssemblyHours
        {
            get => _quantityAssemblyHours;
            set
            {
                SetProperty(ref _quantityAssemblyHours, value);
                RaisePropertiesChanged();
            }
        }

        private decimal? _manualQuantityAssemblyHours;

        public decimal? ManualQuantityAssemblyHours
        {
            get => _manualQuantityAssemblyHours;
            set
            {
                SetProperty(ref _manualQuantityAssemblyHours, value);
                RaisePropertiesChanged();
            }
        }

        public decimal? QuantityAssemblyHoursForSimulation
        {
            // Example: with QuantityAssemblyHours 8 and no override the result is 8; setting 10
            // stores ManualQuantityAssemblyHours 10, and setting 8 again clears it to null.
            get => ManualQuantityAssemblyHours ?? QuantityAssemblyHours;
            set
            {
                ManualQuantityAssemblyHours = (value == QuantityAssemblyHours) ? null : value;
                RaisePropertiesChanged();
            }
        }


        private decimal? _quantityDisassemblyHours;
        public decimal? QuantityDisassemblyHours
        {
            get => _quantityDisassemblyHours;
            set
            {
                SetProperty(ref _quantityDisassemblyHours, value);
                RaisePropertiesChanged();
            }
        }

        private decimal? _manualQuantityDisassemblyHours;

        public decimal? ManualQuantityDisassemblyHours
        {
            get => _manualQuantityDisassemblyHours;
            set
            {
                SetProperty(ref _manualQuantityDisassemblyHours, value);
                RaisePropertiesChanged();
            }
        }

        public decimal? QuantityDisassemblyHoursForSimulation
        {
            get => ManualQuantityDisassemblyHours ?? QuantityDisassemblyHours;
            set
            {
                ManualQuantityDisassemblyHours = (value == QuantityDisassemblyHours) ? null : value;
                RaisePropertiesChanged();
            }
        }

        private int? _staffProfileOrder;
        public int? StaffProfileOrder
        {
            get => _staffProfileOrder;
            set => SetProperty(ref _staffProfileOrder, value);
        }

        private DateTime? _HourCostStartDate;
        public DateTime? HourCostStartDate
        {
            get => _HourCostStartDate;
            set => SetProperty(ref _HourCostStartDate, value);
        }

        private decimal? _hourCost;
        public decimal? HourCost
        {
            get => _hourCost;
            set
            {
                SetProperty(ref _hourCost, value);
                RaisePropertiesChanged();
            }
        }

        private decimal? _manualHourCost;
        public decimal? ManualHourCost
        {
            get => _manualHourCost;
            set
            {
                SetProperty(ref _manualHourCost, value);
                RaisePropertiesChanged();
            }
        }

        public decimal? HourCostForSimulation
        {
            get => ManualHourCost ?? HourCost;
            set
            {
                ManualHourCost = (value == HourCost) ? null : value;
                RaisePropertiesChanged();
            }
        }

        private bool? _manualHasLunchPrime;
        public bool? ManualHasLunchPrime
        {
            get => _manualHasLunchPrime;
            set
            {
                SetProperty(ref _manualHasLunchPrime, value);
                RaisePropertiesChanged();
            }
        }

        public bool HasLunchPrimeForSimulation
        {
            get
            {
                // The override wins whenever it is set, even when it is false; with no override
                // and no StaffProfile the flag is false.
                if (ManualHasLunchPrime.HasValue)
                {
                    return ManualHasLunchPrime.Value;
                }
                return StaffProfile?.HasLunchPrime ?? false;
            }
            set
            {
                // With no StaffProfile the right side is null and never equals a bool, so any
                // assignment then stores an override.
                ManualHasLunchPrime = (value == StaffProfile?.HasLunchPrime) ? null : value;
                RaisePropertiesChanged();
            }
        }

        public int? CalculatedLunchQuantity
        {
            get
            {
                // Checks the profile's own flag, not HasLunchPrimeForSimulation, so turning lunch
                // prime on only through the override leaves this null.
                if (StaffProfile != null && StaffProfile.HasLunchPrime)
                {
                    // Null hours count as 0, and decimal Math.Round rounds midpoints to even: 10 +
                    // 4 = 14 gives 14 / 7 = 2, while 10 + 7.5 = 17.5 gives 2.5, which rounds to 2.
                    return (int)Math.Round(((QuantityAssemblyHoursForSimulation ?? 0m) + (QuantityDisassemblyHoursForSimulation ?? 0m)) / 7m);
                }
                else
                {
                    return null;
                }
            }
        }

        private int? _manualLunchQuantity;
        public int? ManualLunchQuantity
        {
            get => _manualLunchQuantity;
            set
            {
                SetProperty(ref _manualLunchQuantity, value);
                RaisePropertiesChanged();
            }
        }

        public int? LunchQuantityForSimulation
        {
            get
            {
                // A manual quantity of 0 still wins over the calculated value, because only a null
                // override falls back.
                if (ManualLunchQuantity.HasValue)
                {
                    return ManualLunchQuantity.Value;
                }
                return CalculatedLunchQuantity;
            }
            set
            {
                // Typing the calculated number back clears the override, so the quantity follows
                // later hour changes again.
                ManualLunchQuantity = (value == CalculatedLunchQuantity) ? null : value;
                RaisePropertiesChanged();
            }
        }

        #endregion Binding Properties

        #region Calculated Properites

        /// <summary>
        /// True only while an override is set and differs from the source hours.
        /// </summary>
        public bool IsQuantityAssemblyHoursPersonalized => (QuantityAssemblyHoursForSimulation != QuantityAssemblyHours);

        public bool IsQuantityDisassemblyHoursPersonalized => (QuantityDisassemblyHoursForSimulation != QuantityDisassemblyHours);

        public bool IsHourCostPersonalized => (HourCostForSimulation != HourCost);

        /// <summary>
        /// With no StaffProfile the right side is null, so this reads true whatever the simulated
        /// flag is.
        /// </summary>
        public bool IsHasLunchPrimePersonalized => (HasLunchPrimeForSimulation != StaffProfile?.HasLunchPrime);

        public bool IsLunchQuantityVisible => HasLunchPrimeForSimulation;

        public bool IsLunchQuantityPersonalized
        {
            get
            {
                // Here a missing profile counts as false, so with no profile and no override this
                // branch does not fire.
                if ((StaffProfile?.HasLunchPrime ?? false) != HasLunchPrimeForSimulation)
                {
                    return true;
                }
                else if (HasLunchPrimeForSimulation)
                {
                    // Quantities are compared only while lunch prime is on; when it is off, a
                    // leftover manual quantity is ignored.
                    return (CalculatedLunchQuantity != LunchQuantityForSimulation);

                }
                return false;
            }
        }

        public bool IsPersonalized => IsQuantityAssemblyHoursPersonalized || IsQuantityDisassemblyHoursPersonalized || IsHourCostPersonalized || IsHasLunchPrimePersonalized || IsLunchQuantityPersonalized;

        /// <summary>
        /// Only the simulated hours decide use; hour cost and lunch settings have no effect here.
        /// </summary>
        public bool IsUsed => ((QuantityAssemblyHoursForSimulation.HasValue && QuantityAssemblyHoursForSimulation.Value > 0m) || (QuantityDisassemblyHoursForSimulation.HasValue && QuantityDisassemblyHoursForSimulation.Value > 0m));

        #endregion Calculated Properites

        #region Method

        /// <summary>
        /// Lists every computed property, because any of the hour, cost or lunch values can change
        /// several of them at once.
        /// </summary>
        private void RaisePropertiesChanged()
        {
            OnPropertyChanged(nameof(QuantityAssemblyHoursForSimulation));
            OnPropertyChanged(nameof(QuantityDisassemblyHoursForSimulation));
            OnPropertyChanged(nameof(HourCostForSimulation));
            OnPropertyChanged(nameof(HasLunchPrimeForSimulation));
            OnPropertyChanged(nameof(CalculatedLunchQuantity));
            OnPropertyChanged(nameof(LunchQuantityForSimulation));
            OnPropertyChanged(nameof(IsQuantityAssemblyHoursPersonalized));
            OnPropertyChanged(nameof(IsQuantityDisassemblyHoursPersonalized));
            OnPropertyChanged(nameof(IsHourCostPersonalized));
            OnPropertyChanged(nameof(IsHasLunchPrimePersonalized));
            OnPropertyChanged(nameof(IsLunchQuantityPersonalized));
            OnPropertyChanged(nameof(IsLunchQuantityVisible));
            OnPropertyChanged(nameof(IsPersonalized));
            OnPropertyChanged(nameof(IsUsed));
        }

        #endregion Method
    }
}
