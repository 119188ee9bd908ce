/*
 * Holds one extra cost line of a nomenclature simulation as a bindable object. Each source value
 * (Designation, Cost) is paired with a manual override, and the override keeps a value only when
 * it differs from the source. The ForSimulation properties read the override when there is one and
 * otherwise fall back to the source. Their setters decide whether to store or clear the override,
 * and value setters then call RaisePropertiesChanged so the view re-reads the computed flags.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BOtherCostToSimulate : ObservableObject
    {
        #region Binding Properties

        private int? _id;
        public int? Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        private int? _nomenclatureSimulationOtherCostId;
        public int? NomenclatureSimulationOtherCostId
        {
            get => _nomenclatureSimulationOtherCostId;
            set => SetProperty(ref _nomenclatureSimulationOtherCostId, value);
        }

        private int? _nomenclatureId;
        public int? NomenclatureId
        {
            get => _nomenclatureId;
            set => SetProperty(ref _nomenclatureId, value);
        }

        /// <summary>
        /// Starts as true, so a new row is active and counts toward IsUsed as soon as it has a
        /// positive cost.
        /// </summary>
        private bool _isActiveForSimulation = true;
        public bool IsActiveForSimulation
        {
            get => _isActiveForSimulation;
            set
            {
                SetProperty(ref _isActiveForSimulation, value);
                // Runs even when SetProperty found no change, so the computed notifications are
                // raised on every assignment.
                RaisePropertiesChanged();
            }
        }

        private bool _isAddButton;
        public bool IsAddButton
        {
            get => _isAddButton;
            set
            {
                SetProperty(ref _isAddButton, value);
                RaisePropertiesChanged();
            }
        }


        private string? _designation;
        public string? Designation
        {
            get => _designation;
            set
            {
                SetProperty(ref _designation, value);
                RaisePropertiesChanged();
            }
        }

        private string? _manualDesignation;
        public string? ManualDesignation
        {
            get => _manualDesignation;
            set
            {
                SetProperty(ref _manualDesignation, value);
                RaisePropertiesChanged();
            }
        }

        public string? DesignationForSimulation
        {
            // An empty ManualDesignation counts as no override: with Designation "Pump" and
            // ManualDesignation "", the result is still "Pump".
            get => !string.IsNullOrEmpty(ManualDesignation) ? ManualDesignation : Designation;
            set
            {
                // Setting the source text back clears the override instead of storing a copy, so a
                // later change of Designation shows through again.
                if (value == Designation)
                {
                    ManualDesignation = null;
                }
                else
                {
                    ManualDesignation = value;
                }
                RaisePropertiesChanged();
            }
        }

        private decimal? _cost;
        public decimal? Cost
        {
            get => _cost;
            set
            {
                SetProperty(ref _cost, value);
                RaisePropertiesChanged();
            }
        }

        private decimal? _manualCost;
        public decimal? ManualCost
        {
            get => _manualCost;
            set
            {
                SetProperty(ref _manualCost, value);
                RaisePropertiesChanged();
            }
        }

        public decimal? CostForSimulation
        {
            get => ManualCost ?? Cost;
            set
            {
                // Example: with Cost 100, setting 120 stores ManualCost 120, and setting 100 again
                // resets ManualCost to null so the getter returns Cost.
                ManualCost = (value == Cost) ? null : value;
                RaisePropertiesChanged();
            }
        }


        #endregion

        #region Calculated Properties

        /// <summary>
        /// A row without an Id counts as a personalized designation whenever it is not the
        /// add-button row, while cost personalization below also needs an Id.
        /// </summary>
        public bool IsDesignationPersonalized =>
            (!IsAddButton) &&
            (!Id.HasValue || DesignationForSimulation != Designation);

        public bool IsCostPersonalized =>
            (!IsAddButton) &&
            (Id.HasValue && CostForSimulation != Cost);

        public bool IsPersonalized =>
            (!IsAddButton) &&
            (IsDesignationPersonalized || IsCostPersonalized);

        /// <summary>
        /// Needs the row active and a simulated cost above zero, so a null or zero cost means the
        /// line is unused.
        /// </summary>
        public bool IsUsed => !IsInactive && CostForSimulation.HasValue && CostForSimulation.Value > 0m;

        public bool IsInactive => !IsActiveForSimulation;

        #endregion

        #region Method

        /// <summary>
        /// Re-notifies the getter-only properties that read the values above, because they have no
        /// backing fields to raise changes themselves.
        /// </summary>
        private void RaisePropertiesChanged()
        {
            OnPropertyChanged(nameof(DesignationForSimulation));
            OnPropertyChanged(nameof(CostForSimulation));
            OnPropertyChanged(nameof(IsCostPersonalized));
            OnPropertyChanged(nameof(IsPersonalized));
            OnPropertyChanged(nameof(IsUsed));
            OnPropertyChanged(nameof(IsInactive));
        }

        #endregion Method

    }
}
