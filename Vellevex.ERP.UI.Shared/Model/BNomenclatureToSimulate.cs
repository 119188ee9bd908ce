/*
 * Holds one nomenclature's cost simulation as a bindable model: stored reference values, optional
 * manual overrides, and a chain of computed costs that ends in a margin check and a sell price.
 * Each overridable value has a base property, a Manual property and a ForSimulation property. The
 * ForSimulation property returns the manual value when there is one and the base otherwise. Every
 * setter, and every row change routed through the PropertyChanged partial, calls
 * RaisePropertiesChanged, because the computed properties have no backing fields. Instances are
 * built from an edited nomenclature or a saved simulation and mapped back by
 * ToNomenclatureSimulation.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BNomenclatureToSimulate : BObjectWithId
    { 

        #region Properties & Fields

        /// <summary>
        /// The constructor that starts from an edited nomenclature leaves this null. The other
        /// constructor sets it from the saved record's Id, and ToNomenclatureSimulation writes it
        /// back as Id.
        /// </summary>
        private int? _nomenclatureSimulationId;
        public int? NomenclatureSimulationId { get => _nomenclatureSimulationId; set => SetProperty(ref _nomenclatureSimulationId, value); }

        /// <summary>
        /// L'identifiant d'une simulation est celui de la simulation enregistrée (<see cref="NomenclatureSimulationId"/>)
        /// </summary>
        public override int? Id { get => NomenclatureSimulationId; set => NomenclatureSimulationId = value; }

        /// <summary>
        /// Compared with a kit's nomenclature in AffectKitForSimulation, and copied as
        /// NomenclatureId onto the rows built from a saved simulation.
        /// </summary>
        private int? _nomenclatureId;
        public int? NomenclatureId { get => _nomenclatureId; set => SetProperty(ref _nomenclatureId, value); }

        /// <summary>
        /// Set only by AffectKitForSimulation, and only when the chosen kit belongs to a
        /// nomenclature other than NomenclatureId. It is null otherwise.
        /// </summary>
        private int? _alternateNomenclatureId;
        public int? AlternateNomenclatureId { get => _alternateNomenclatureId; set => SetProperty(ref _alternateNomenclatureId, value); }

        private bool _isActive;
        public bool IsActive { get => _isActive; set => SetProperty(ref _isActive, value); }

        private string? _name;
        public string? Name { get => _name; set => SetProperty(ref _name, value); }

        private string? _color;
        public string? Color { get => _color; set => SetProperty(ref _color, value); }

        /// <summary>
        /// The kit fields are filled by AffectKitForSimulation and cleared by
        /// RemoveKitFromSimulation. KitUsagePercent is the exception: only the saved-simulation
        /// constructor sets it.
        /// </summary>
        private int? _kitId;
        public int? KitId { get => _kitId; set => SetProperty(ref _kitId, value); }

        private decimal? _kitUsagePercent;
        public decimal? KitUsagePercent { get => _kitUsagePercent; set => SetProperty(ref _kitUsagePercent, value); }

        private bool? _kitIsActive;
        public bool? KitIsActive { get => _kitIsActive; set => SetProperty(ref _kitIsActive, value); }

        private string? _kitName;
        public string? KitName { get => _kitName; set => SetProperty(ref _kitName, value); }

        private string? _kitColor;
        public string? KitColor { get => _kitColor; set => SetProperty(ref _kitColor, value); }

        private DateTime? _simulationDate;
        public DateTime? SimulationDate { 
            get => _simulationDate; 
            // RaisePropertiesChanged runs even when SetProperty finds the value unchanged, because
            // it is called unconditionally after SetProperty.
            set {
                SetProperty(ref _simulationDate, value);
                RaisePropertiesChanged();
            }
        }

        /// <summary>
        /// Multiplies the depreciation term in ArticleCost and ArticleOperationCost. A null value
        /// counts as 0 there. The edited-nomenclature paths default it to 3.
        /// </summary>
        private decimal? _simulationDuration;
        public decimal? SimulationDuration { 
            get => _simulationDuration;
            set {
                SetProperty(ref _simulationDuration, value);
                RaisePropertiesChanged();
            }
        }

        /// <summary>
        /// Used by VehicleCost, where null makes every term null and the sum 0, and by
        /// DistanceVellevexCost, where null counts as 0.
        /// </summary>
        private decimal? _simulationDistance;
        public decimal? SimulationDistance
        {
            get => _simulationDistance;
            set
            {
                SetProperty(ref _simulationDistance, value);
                RaisePropertiesChanged();
            }
        }

        /// <summary>
        /// Reference value copied from the nomenclature. The cost formulas read
        /// BasePriceForSimulation instead, so a manual override takes precedence.
        /// </summary>
        private decimal? _basePrice;
        public decimal? BasePrice { 
            get => _basePrice;
            set {
                SetProperty(ref _basePrice, value);
                RaisePropertiesChanged();
            }
        }

        /// <summary>
        /// A null value means no override. It is set either directly or through
        /// BasePriceForSimulation.
        /// </summary>
        private decimal? _manualBasePrice;
        public decimal? ManualBasePrice { 
            get => _manualBasePrice;
            set {
                SetProperty(ref _manualBasePrice, value);
                RaisePropertiesChanged();
            }
        }
        /// <summary>
        /// Example: with BasePrice 100, writing 100 clears ManualBasePrice and the getter returns
        /// 100. Writing 120 stores 120 as the override, the getter returns 120, and
        /// IsBasePricePersonalized becomes true.
        /// </summary>
        public decimal? BasePriceForSimulation
        {
            get
            {
                return (ManualBasePrice.HasValue) ? ManualBasePrice : BasePrice;
            }
            set
            {
                // Uses lifted equality, so null equals null. Writing the base value, including a
                // null base, stores no override.
                if (value == BasePrice)
                {
                    ManualBasePrice = null;
                }
                else
                {
                    ManualBasePrice = value;
                }
                RaisePropertiesChanged();
            }
        }
        /// <summary>
        /// Compares values rather than testing ManualBasePrice. A manual value equal to BasePrice,
        /// which is possible when ManualBasePrice is set directly, therefore counts as not
        /// personalized.
        /// </summary>
        public bool IsBasePricePersonalized
        {
            get
            {
                return BasePriceForSimulation != BasePrice;
            }
        }


        /// <summary>
        /// Not read by any calculation in this class. Its setter still announces all derived
        /// values.
        /// </summary>
        private bool _isNotEditable;
        public bool IsNotEditable
        {
            get => _isNotEditable;
            set
            {
                SetProperty(ref _isNotEditable, value);
                RaisePropertiesChanged();
            }
        }

        /// <summary>
        /// Per-surface, per-day rate. ArticleCost and ArticleOperationCost multiply it by Surface
        /// and SimulationDuration.
        /// </summary>
        private decimal? _depreciationPerSurfacePerDay;
        public decimal? DepreciationPerSurfacePerDay { 
            get => _depreciationPerSurfacePerDay;
            set {
                SetProperty(ref _depreciationPerSurfacePerDay, value);
                RaisePropertiesChanged();
            }
        }

        private decimal? _manualDepreciationPerSurfacePerDay;
        public decimal? ManualDepreciationPerSurfacePerDay { 
            get => _manualDepreciationPerSurfacePerDay;
            set {
                SetProperty(ref _manualDepreciationPerSurfacePerDay, value);
                RaisePropertiesChanged();
            }
        }
        /// <summary>
        /// Same override rule as BasePriceForSimulation: writing the reference value clears the
        /// manual one.
        /// </summary>
        public decimal? DepreciationPerSurfacePerDayForSimulation
        {
            get
            {
                return (ManualDepreciationPerSurfacePerDay.HasValue) ? ManualDepreciationPerSurfacePerDay : DepreciationPerSurfacePerDay;
            }
            set
            {
                if (value == DepreciationPerSurfacePerDay)
                {
                    ManualDepreciationPerSurfacePerDay = null;
                }
                else
                {
                    ManualDepreciationPerSurfacePerDay = value;
                }
                RaisePropertiesChanged();
            }
        }
        public bool IsDepreciationPerSurfacePerDayPersonalized
        {
            get
            {
                return DepreciationPerSurfacePerDayForSimulation != DepreciationPerSurfacePerDay;
            }
        }

        /// <summary>
        /// Per-surface rate. ArticleCost and ArticleOperationCost multiply it by Surface, but not
        /// by the duration.
        /// </summary>
        private decimal? _maintenanceCostPerSurface;
        public decimal? MaintenanceCostPerSurface { 
            get => _maintenanceCostPerSurface;
            set {
                SetProperty(ref _maintenanceCostPerSurface, value);
                RaisePropertiesChanged();
            }
        }

        private decimal? _manualMaintenanceCostPerSurface;
        public decimal? ManualMaintenanceCostPerSurface { 
            get => _manualMaintenanceCostPerSurface;
            set {
                SetProperty(ref _manualMaintenanceCostPerSurface, value);
                RaisePropertiesChanged();
            }
        }
        /// <summary>
        /// Same override rule as BasePriceForSimulation, applied to MaintenanceCostPerSurface.
        /// </summary>
        public decimal? MaintenanceCostPerSurfaceForSimulation
        {
            get
            {
                return (ManualMaintenanceCostPerSurface.HasValue) ? ManualMaintenanceCostPerSurface : MaintenanceCostPerSurface;
            }
            set
            {
                if (value == MaintenanceCostPerSurface)
                {
                    ManualMaintenanceCostPerSurface = null;
                }
                else
                {
                    ManualMaintenanceCostPerSurface = value;
                }
                RaisePropertiesChanged();
            }
        }
        public bool IsMaintenanceCostPerSurfacePersonalized
        {
            get
            {
                return MaintenanceCostPerSurfaceForSimulation != MaintenanceCostPerSurface;
            }
        }

        /// <summary>
        /// Multiplies both the depreciation and the maintenance terms. A null value counts as 0,
        /// which makes both terms 0.
        /// </summary>
        private decimal? _surface;
        public decimal? Surface { 
            get => _surface;
            set {
                SetProperty(ref _surface, value);
                RaisePropertiesChanged();
            }
        }


        // Repas des monteurs, seulement si prime de repas activée ( lunchPrimePrice != 0 le prix affiché dépent de la pondération )
        private decimal? _lunchPrimePrice;
        public decimal? LunchPrimePrice { 
            get => _lunchPrimePrice;
            set {
                SetProperty(ref _lunchPrimePrice, value);
                RaisePropertiesChanged();
            }
        }

        /// <summary>
        /// Override for LunchPrimePrice. LunchPrimeTotalCost reads it through
        /// LunchPrimePriceForSimulation.
        /// </summary>
        private decimal? _manualLunchPrimePrice;
        public decimal? ManualLunchPrimePrice { 
            get => _manualLunchPrimePrice;
            set {
                SetProperty(ref _manualLunchPrimePrice, value);
                RaisePropertiesChanged();
            }
        }
        /// <summary>
        /// Same override rule as BasePriceForSimulation, applied to LunchPrimePrice.
        /// </summary>
        public decimal? LunchPrimePriceForSimulation
        {
            get
            {
                return (ManualLunchPrimePrice.HasValue) ? ManualLunchPrimePrice : LunchPrimePrice;
            }
            set
            {
                if (value == LunchPrimePrice)
                {
                    ManualLunchPrimePrice = null;
                }
                else
                {
                    ManualLunchPrimePrice = value;
                }
                RaisePropertiesChanged();
            }
        }
        public bool IsLunchPrimePricePersonalized
        {
            get
            {
                return LunchPrimePriceForSimulation != LunchPrimePrice;
            }
        }

        /// <summary>
        /// Sums LunchQuantityForSimulation over the rows whose HasLunchPrimeForSimulation is true
        /// and that have a quantity. A null collection gives 0. Example: rows with quantities 2 and
        /// 4 and one row without a lunch prime give 6.
        /// </summary>
        public decimal LunchPrimeTotalQuantity
        {
            get
            {
                return StaffProfilesInNomenclature?.Where(o => o.HasLunchPrimeForSimulation && o.LunchQuantityForSimulation.HasValue)
                                                   .Sum(o => o.LunchQuantityForSimulation.GetValueOrDefault()) ?? 0;
            }
        }
        /// <summary>
        /// Overrides the computed staff sum. It is stored and restored on its own, while the
        /// computed sum is never persisted.
        /// </summary>
        private decimal? _manualLunchPrimeTotalQuantity;
        public decimal? ManualLunchPrimeTotalQuantity { 
            get => _manualLunchPrimeTotalQuantity;
            set {
                SetProperty(ref _manualLunchPrimeTotalQuantity, value);
                RaisePropertiesChanged();
            }
        }
        /// <summary>
        /// Never null, because the fallback is the non-nullable computed sum. Example: with the sum
        /// at 6, writing 6 clears the override and writing 8 stores 8. The 8 then stays even if
        /// later row edits move the sum.
        /// </summary>
        public decimal? LunchPrimeTotalQuantityForSimulation
        {
            get
            {
                return (ManualLunchPrimeTotalQuantity.HasValue) ? ManualLunchPrimeTotalQuantity : LunchPrimeTotalQuantity;
            }
            set
            {
                if (value == LunchPrimeTotalQuantity)
                {
                    ManualLunchPrimeTotalQuantity = null;
                }
                else
                {
                    ManualLunchPrimeTotalQuantity = value;
                }
                RaisePropertiesChanged();
            }
        }
        public bool IsLunchPrimeTotalQuantityPersonalized
        {
            get
            {
                return LunchPrimeTotalQuantityForSimulation != LunchPrimeTotalQuantity;
            }
        }

        /// <summary>
        /// True when either the price or the total quantity differs from its reference value.
        /// </summary>
        public bool IsLunchPrimePersonalized
        {
            get
            {
                if (IsLunchPrimePricePersonalized || IsLunchPrimeTotalQuantityPersonalized)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// True only for a quantity strictly above 0. Zero or negative quantities count as unused.
        /// </summary>
        public bool IsLunchPrimeUsed
        {
            get
            {
                if (LunchPrimeTotalQuantityForSimulation.HasValue)
                    if (LunchPrimeTotalQuantityForSimulation.Value > 0)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Treated as a fraction by the formulas: GlobalSellPriceCost adds it to 1 and
        /// MarginDifference multiplies it by 100. A value of 0.2 therefore means 20 %.
        /// </summary>
        private decimal? _marginRate;
        public decimal? MarginRate { 
            get => _marginRate;
            set {
                SetProperty(ref _marginRate, value);
                RaisePropertiesChanged();
            }
        }

        private decimal? _manualMarginRate;
        public decimal? ManualMarginRate { 
            get => _manualMarginRate;
            set {
                SetProperty(ref _manualMarginRate, value);
                RaisePropertiesChanged();
            }
        }
        /// <summary>
        /// Same override rule as BasePriceForSimulation. MarginDifference and GlobalSellPriceCost
        /// read this value rather than MarginRate.
        /// </summary>
        public decimal? MarginRateForSimulation
        {
            get
            {
                return (ManualMarginRate.HasValue) ? ManualMarginRate : MarginRate;
            }
            set
            {
                if (value == MarginRate)
                {
                    ManualMarginRate = null;
                }
                else
                {
                    ManualMarginRate = value;
                }
                RaisePropertiesChanged();
            }
        }
        public bool IsMarginRatePersonalized
        {
            get
            {
                return MarginRateForSimulation != MarginRate;
            }
        }

        /// <summary>
        /// Per-distance factor that DistanceVellevexCost multiplies by SimulationDistance.
        /// </summary>
        private decimal? _ponderationKmVellevex;
        public decimal? PonderationKmVellevex { 
            get => _ponderationKmVellevex;
            set {
                SetProperty(ref _ponderationKmVellevex, value);
                RaisePropertiesChanged();
            }
        }

        private decimal? _manualPonderationKmVellevex;
        public decimal? ManualPonderationKmVellevex { 
            get => _manualPonderationKmVellevex;
            set {
                SetProperty(ref _manualPonderationKmVellevex, value);
                RaisePropertiesChanged();
            }
        }
        /// <summary>
        /// Same override rule as BasePriceForSimulation, applied to PonderationKmVellevex.
        /// </summary>
        public decimal? PonderationKmVellevexForSimulation
        {
            get
            {
                return (ManualPonderationKmVellevex.HasValue) ? ManualPonderationKmVellevex : PonderationKmVellevex;
            }
            set
            {
                if (value == PonderationKmVellevex)
                {
                    ManualPonderationKmVellevex = null;
                }
                else
                {
                    ManualPonderationKmVellevex = value;
                }
                RaisePropertiesChanged();
            }
        }
        public bool IsPonderationKmVellevexPersonalized
        {
            get
            {
                return PonderationKmVellevexForSimulation != PonderationKmVellevex;
            }
        }
        /// <summary>
        /// Covers only the three article inputs: base price, depreciation and maintenance.
        /// Overrides of margin, distance factor and lunch prime are not counted here.
        /// </summary>
        public bool IsCalculationBasePersonalized
        {
            get
            {
                if (IsBasePricePersonalized || IsDepreciationPerSurfacePerDayPersonalized || IsMaintenanceCostPerSurfacePersonalized)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// The setter manages event wiring, so replace the collection only through the property.
        /// That way the handlers in the PropertyChanged partial stay attached.
        /// </summary>
        private ObservableCollection<BStaffProfileInNomenclatureToSimulate>? _staffProfilesInNomenclature;
        public ObservableCollection<BStaffProfileInNomenclatureToSimulate>? StaffProfilesInNomenclature { 
            get => _staffProfilesInNomenclature;
            set {
                // Reference comparison, so assigning the same instance again does nothing and adds
                // no second subscription.
                if (value != _staffProfilesInNomenclature)
                {
                    // Detached before the swap, so further changes to the old collection no longer
                    // reach this object.
                    if (_staffProfilesInNomenclature != null)
                        _staffProfilesInNomenclature.CollectionChanged -= StaffProfilesInNomenclature_CollectionChanged;

                    SetProperty(ref _staffProfilesInNomenclature, value);
                    if (_staffProfilesInNomenclature != null)
                    {
                        _staffProfilesInNomenclature.CollectionChanged += StaffProfilesInNomenclature_CollectionChanged;
                        // CollectionChanged reports only later changes. The rows already in the
                        // new collection are therefore subscribed here, one handler per row.
                        _staffProfilesInNomenclature.ForEach(o => o.PropertyChanged += StaffProfileInNomenclature_PropertyChanged);
                    }
                    RaisePropertiesChanged();
                }
            }
        }



        /// <summary>
        /// Same wiring as StaffProfilesInNomenclature. Each vehicle row edit re-announces
        /// VehicleCost and the costs built on it.
        /// </summary>
        private ObservableCollection<BVehicleInNomenclatureToSimulate>? _vehiclesInNomenclature;
        public ObservableCollection<BVehicleInNomenclatureToSimulate>? VehiclesInNomenclature { 
            get => _vehiclesInNomenclature;
            set {
                if (value != _vehiclesInNomenclature)
                {
                    if (_vehiclesInNomenclature != null)
                        _vehiclesInNomenclature.CollectionChanged -= VehiclesInNomenclature_CollectionChanged;

                    SetProperty(ref _vehiclesInNomenclature, value);
                    if (_vehiclesInNomenclature != null)
                    {
                        _vehiclesInNomenclature.CollectionChanged += VehiclesInNomenclature_CollectionChanged;
                        _vehiclesInNomenclature.ForEach(o => o.PropertyChanged += VehicleInNomenclature_PropertyChanged);
                    }
                    RaisePropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Same wiring as StaffProfilesInNomenclature. The add-button entry is part of this
        /// collection.
        /// </summary>
        private ObservableCollection<BOtherCostToSimulate>? _otherCosts;
        public ObservableCollection<BOtherCostToSimulate>? OtherCosts {
            get => _otherCosts;
            set
            {
                if (value != _otherCosts)
                {
                    if (_otherCosts != null)
                        _otherCosts.CollectionChanged -= OtherCosts_CollectionChanged;

                    SetProperty(ref _otherCosts, value);
                    if (_otherCosts != null)
                    {
                        _otherCosts.CollectionChanged += OtherCosts_CollectionChanged;
                        _otherCosts.ForEach(o => o.PropertyChanged += OtherCost_PropertyChanged);
                    }
                    RaisePropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Never null, because both operands fall back to 0. Example: price 12 and quantity 6 give
        /// 72.
        /// </summary>
        public decimal? LunchPrimeTotalCost
        {
            get
            {
                return LunchPrimePriceForSimulation.GetValueOrDefault() * LunchPrimeTotalQuantityForSimulation.GetValueOrDefault();
            }
        }


        /// <summary>
        ///  Calcul du Coût monteur = Profil monteur.heures montage + Profil monteur.heures démontage
        /// * multiplié par le last Profil monteur.coût horaire - Taux horaires / un seul taux horaire par profil
        /// + Repas des monteurs, seulement si prime de repas activée ( lunchPrimePrice != 0 le prix affiché dépent de la pondération )
        /// </summary>
        public decimal? StaffCost
        {
            // Null only when StaffProfilesInNomenclature is null, because LunchPrimeTotalCost
            // always has a value. Example: one row with 4 assembly hours, 2 disassembly hours and
            // an hour cost of 30 gives 180. Adding a lunch cost of 72 gives 252.
            get
            {
                var totalCosts = StaffProfilesInNomenclature?.Sum(o => (o.QuantityAssemblyHoursForSimulation + o.QuantityDisassemblyHoursForSimulation) * o.HourCostForSimulation);
                if (totalCosts.HasValue && LunchPrimeTotalCost.HasValue)
                    return totalCosts.Value + LunchPrimeTotalCost.Value;
                return null;
            }
        }

        /// <summary>
        /// Coût Véhicules = Quantité de déplacements (voyages) ce jour-là 
        /// * multiplié par Distance de déplacement
        /// * multiplié par Tarif Fuel
        /// </summary>
        public decimal? VehicleCost
        {
            get
            {
                // Enumerable.Sum over nullable decimals skips null terms and returns 0 for an
                // empty list. A null SimulationDistance therefore gives 0, not null. Example: a
                // per-km cost of 0.5, a distance of 100 and 2 journeys give 100.
                return VehiclesInNomenclature?.Select(o => (o.KmCost * SimulationDistance) * o.JourneyQuantityForSimulation)?.Sum();
            }
        }

        /// <summary>
        /// Coût autres - Somme de toutes les valeurs autre coût
        /// </summary>
        public decimal? OtherCost
        {
            get
            {
                // Only rows marked IsActiveForSimulation contribute. The result is null only when
                // the collection itself is null.
                if (OtherCosts != null)
                    return OtherCosts.Where(o => o.IsActiveForSimulation).Select(o => o.CostForSimulation)?.Sum();
                return null;
            }
        }


        /// <summary>
        ///  Article cost =((Coût de base + (Amorts. Conso. Fond. Pr Fond. x  Surface x jours)) + (Entret. Surface))
        /// </summary>
        public decimal? ArticleCost
        {
            get
            {
                // Null whenever BasePriceForSimulation is null, because nullable addition
                // propagates null. The other factors fall back to 0.
                decimal? baseCost = BasePriceForSimulation + (DepreciationPerSurfacePerDayForSimulation.GetValueOrDefault() * Surface.GetValueOrDefault() * SimulationDuration.GetValueOrDefault());

                // Example: base 500, depreciation 0.1, surface 200 and 3 days give 500 + 60 = 560.
                // Maintenance 0.5 × 200 = 100 brings the total to 660.
                return baseCost + (MaintenanceCostPerSurfaceForSimulation.GetValueOrDefault() * Surface.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Coût Global - = Coût d'opération de l'article + Coût monteur + Coût Véhicules + Coût autres
        /// </summary>
        public decimal? GlobalCost
        {
            get
            {
                // Built on ArticleOperationCost, which leaves out the base price. ArticleCost is
                // not part of this sum.
                var articleOperationCost = ArticleOperationCost;
                var staffCost = StaffCost;

                // ArticleOperationCost always has a value, so tempCost is null only when StaffCost
                // is null.
                decimal? tempCost = (articleOperationCost.HasValue && staffCost.HasValue) ? (articleOperationCost + staffCost) : null;

                // Null when any part is null, which here means a null staff, vehicle or other-cost
                // collection. Example: 160 + 252 + 100 + 50 gives 562.
                return tempCost + VehicleCost + OtherCost;
            }
        }

        /// <summary>
        /// Coût de transport Vellevex
        /// </summary>
        public decimal? DistanceVellevexCost
        {
            get
            {
                // Never null, because both factors fall back to 0. Example: 100 km × 1.2 gives
                // 120.
                return SimulationDistance.GetValueOrDefault() * PonderationKmVellevexForSimulation.GetValueOrDefault();
            }
        }

        /// <summary>
        ///  Coût d'opération de l'article
        /// </summary>
        public decimal? ArticleOperationCost
        {
            get
            {
                // Never null. Example: 0.1 × 200 × 3 + 0.5 × 200 gives 60 + 100 = 160.
                return DepreciationPerSurfacePerDayForSimulation.GetValueOrDefault() * Surface.GetValueOrDefault() * SimulationDuration.GetValueOrDefault() 
                    + MaintenanceCostPerSurfaceForSimulation.GetValueOrDefault() * Surface.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Coût opération Vellevex
        /// </summary>
        public decimal? GlobalVellevexCost
        {
            get
            {
                // Null when BasePriceForSimulation is null, because the distance cost itself
                // always has a value.
                var vellevexTransportCost = BasePriceForSimulation + DistanceVellevexCost;

                // Also null when OtherCosts is null. Example: base 500, distance 120 and other
                // costs 50 give 670.
                return vellevexTransportCost + OtherCost;
            }
        }


        /// <summary>
        /// (Coût opération Vellevex) - (Coût Global)
        /// </summary>
        public decimal? MarginCalcVellevex
        {
            get
            {
                var vellevexCost = GlobalVellevexCost;
                var globalCost = GlobalCost;
                // Example: a Vellevex cost of 670 and a global cost of 562 give 108.
                if (vellevexCost.HasValue && globalCost.HasValue)
                {
                    return vellevexCost.Value - globalCost.Value;
                }

                return null;
            }
        }

        /// <summary>
        /// (MC Vellevex) ÷ (Coût opération Vellevex) ; si Coût opération Vellevex = 0, alors Taux de marge = n/r
        /// </summary>
        public decimal? MarginCalcRateVellevex
        {
            get
            {
                var vellevexCost = GlobalVellevexCost;
                // The strictly-positive test keeps zero and negative costs from reaching the
                // division, so no DivideByZeroException occurs and the result is null instead.
                if (vellevexCost.HasValue && vellevexCost > 0)
                {
                    var marginCalc = MarginCalcVellevex;
                    var globalVellevexCost = GlobalVellevexCost;
                    if (marginCalc.HasValue && globalVellevexCost.HasValue)
                    {
                        // Example: 108 ÷ 670 gives about 0.161.
                        return marginCalc.Value / globalVellevexCost.Value;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// MC Vellevex - taux de marge négocié
        /// </summary>
        public decimal? MarginDifference
        {
            get
            {
                int perc100 = 100;
                var marginCalcRate = MarginCalcRateVellevex;
                var marginNegociated = MarginRateForSimulation;
                // Null when either rate is null. The difference of fractions is scaled to
                // percentage points. Example: 0.161 − 0.15 gives 0.011, which becomes 1.1.
                decimal? difference = marginCalcRate - marginNegociated;
                return difference * perc100;
            }
        }

        public bool IsMarginCalcOkay
        {
            get
            {
                // A null difference falls back to −1, so a missing rate or cost reports false. A
                // difference of exactly 0 counts as okay.
                return MarginDifference.GetValueOrDefault(-1) >= 0;
            }
        }

        /// <summary>
        /// Prix de cession = Coût Global × (1 + taux de marge négocié)
        /// </summary>
        public decimal? GlobalSellPriceCost
        {
            get
            {
                int one = 1;
                var globalCost = GlobalCost;
                // A null MarginRateForSimulation makes this null, and GetValueOrDefault then turns
                // it into 0. In that case the result is 0 whenever GlobalCost has a value.
                var marginMultiplier = one + MarginRateForSimulation;

                // Example: a global cost of 562 with a rate of 0.2 gives 562 × 1.2 = 674.4.
                return globalCost * marginMultiplier.GetValueOrDefault();
            }
        }



        /// <summary>
        /// Raises change notifications for every ForSimulation value, flag and computed cost,
        /// because none of them has a field of its own to trigger SetProperty. Any new computed
        /// property has to be added here, or bindings to it will not refresh.
        /// </summary>
        private void RaisePropertiesChanged()
        {
            OnPropertyChanged(nameof(BasePriceForSimulation));
            OnPropertyChanged(nameof(IsBasePricePersonalized));

            OnPropertyChanged(nameof(DepreciationPerSurfacePerDayForSimulation));
            OnPropertyChanged(nameof(IsDepreciationPerSurfacePerDayPersonalized));

            OnPropertyChanged(nameof(MaintenanceCostPerSurfaceForSimulation));
            OnPropertyChanged(nameof(IsMaintenanceCostPerSurfacePersonalized));


            OnPropertyChanged(nameof(LunchPrimePriceForSimulation));
            OnPropertyChanged(nameof(IsLunchPrimePricePersonalized));

            OnPropertyChanged(nameof(LunchPrimeTotalQuantity));
            OnPropertyChanged(nameof(ManualLunchPrimeTotalQuantity));
            
            OnPropertyChanged(nameof(LunchPrimeTotalQuantityForSimulation));
            OnPropertyChanged(nameof(IsLunchPrimeTotalQuantityPersonalized));

            OnPropertyChanged(nameof(IsLunchPrimePersonalized));
            OnPropertyChanged(nameof(IsLunchPrimeUsed));

            OnPropertyChanged(nameof(LunchPrimeTotalCost));


            OnPropertyChanged(nameof(MarginRateForSimulation));
            OnPropertyChanged(nameof(IsMarginRatePersonalized));

            OnPropertyChanged(nameof(PonderationKmVellevexForSimulation));
            OnPropertyChanged(nameof(IsPonderationKmVellevexPersonalized));

            OnPropertyChanged(nameof(IsCalculationBasePersonalized));

            OnPropertyChanged(nameof(LunchPrimeTotalCost));
            
            OnPropertyChanged(nameof(StaffCost));
            OnPropertyChanged(nameof(VehicleCost));
            OnPropertyChanged(nameof(OtherCost));
            OnPropertyChanged(nameof(ArticleCost));
            OnPropertyChanged(nameof(GlobalCost));
            OnPropertyChanged(nameof(DistanceVellevexCost));
            OnPropertyChanged(nameof(ArticleOperationCost));
            OnPropertyChanged(nameof(GlobalVellevexCost));
            OnPropertyChanged(nameof(MarginCalcVellevex));
            OnPropertyChanged(nameof(MarginCalcRateVellevex));
            OnPropertyChanged(nameof(MarginDifference));
            OnPropertyChanged(nameof(IsMarginCalcOkay));
            OnPropertyChanged(nameof(GlobalSellPriceCost));
        }

        #endregion

        #region Kit?

        /// <summary>
        /// A plain auto-property with no change notification. Each constructor sets it to a new
        /// collection, and ToNomenclatureSimulation maps its entries.
        /// </summary>
        public ObservableCollection<BKitInUseToEdit>? AffectedKits { get; set; }

        #endregion





        #region Constructor

        public BNomenclatureToSimulate() : base()
        {
            // Set through the property setter, so the instance starts active.
            IsActive = true;
            AffectedKits = new ObservableCollection<BKitInUseToEdit>();
        }

        /// <summary>
        /// Create for BSimulationToEdit
        /// </summary>
        /// <param name="src"></param>
        public BNomenclatureToSimulate(BNomenclatureToEdit src, List<StaffProfileToList> allStaffProfiles, List<VehicleToList> allVehicles)
        {
            // The edited-nomenclature path starts a fresh simulation: date now, 3 days, zero
            // distance, and no manual overrides or kit.
            var simulationDefaultDurationInDays = 3;

            NomenclatureId = src.Id;
            IsActive = src.IsActive;
            Name = src.Name;
            Color = src.Color;


            this.SimulationDate = DateTime.Now;
            this.SimulationDuration = simulationDefaultDurationInDays;
            this.SimulationDistance = 0;

            this.BasePrice = src.BasePrice;
            this.DepreciationPerSurfacePerDay = src.DepreciationPerSurfacePerDay;
            this.MaintenanceCostPerSurface = src.MaintenanceCostPerSurface;
            this.Surface = src.Surface;


            // Copies only the nomenclature's quantities into new row objects, so no per-row
            // override values exist yet.
            var staffProfilesInNomenclature = (src.StaffProfilesInNomenclature != null) ? new ObservableCollection<BStaffProfileInNomenclatureToSimulate>(src.StaffProfilesInNomenclature.Select(o => new BStaffProfileInNomenclatureToSimulate()
            {
                NomenclatureId = o.NomenclatureId,
                StaffProfile = o.StaffProfile,
                QuantityAssemblyHours = o.QuantityAssemblyHours,
                QuantityDisassemblyHours = o.QuantityDisassemblyHours,
                StaffProfileOrder = o.StaffProfileOrder
            })) : new ObservableCollection<BStaffProfileInNomenclatureToSimulate>();
            // Adds a zero-hour row for each known profile whose Id is not already present. Every
            // profile can then be used in the simulation. Rows with a null StaffProfile never
            // match.
            if (allStaffProfiles != null)
            {
                foreach (var staffProfile in allStaffProfiles)
                {
                    if (!staffProfilesInNomenclature.Any(o => o.StaffProfile != null && o.StaffProfile.Id == staffProfile.Id))
                        staffProfilesInNomenclature.Add(new BStaffProfileInNomenclatureToSimulate()
                        {
                            NomenclatureId = null,
                            StaffProfile = staffProfile,
                            QuantityAssemblyHours = 0,
                            QuantityDisassemblyHours = 0,
                        });
                }
            }
            // Assigned only after the collection is filled. The setter then subscribes each row
            // once through its ForEach pass, rather than through CollectionChanged.
            this.StaffProfilesInNomenclature = staffProfilesInNomenclature;

            var vehiclesInNomenclature = (src.VehiclesInNomenclature != null) ? new ObservableCollection<BVehicleInNomenclatureToSimulate>(src.VehiclesInNomenclature.Select(o => new BVehicleInNomenclatureToSimulate()
            {
                NomenclatureId = o.NomenclatureId,
                Vehicle = o.Vehicle,
                JourneyQuantity = o.JourneyQuantity
            })) : new ObservableCollection<BVehicleInNomenclatureToSimulate>();
            // Mirrors the staff-profile completion: each known vehicle missing by Id gets a row
            // with 0 journeys.
            if (allVehicles != null)
            {
                if (allVehicles != null)
                {
                    foreach (var vehicle in allVehicles)
                    {
                        if (!vehiclesInNomenclature.Any(o => o.Vehicle != null && o.Vehicle.Id == vehicle.Id))
                            vehiclesInNomenclature.Add(new BVehicleInNomenclatureToSimulate()
                            {
                                NomenclatureId = null,
                                Vehicle = vehicle,
                                JourneyQuantity = 0,
                            });
                    }
                }
            }
            this.VehiclesInNomenclature = vehiclesInNomenclature;

            // Every copied cost starts active for the simulation. Id holds the nomenclature's own
            // other-cost id, not a simulation row id.
            var otherCosts = (src.OtherCosts != null) ? new ObservableCollection<BOtherCostToSimulate>(src.OtherCosts.Select(o => new BOtherCostToSimulate()
            {
                Id = o.Id,
                IsActiveForSimulation = true,
                NomenclatureId = o.NomenclatureId,
                Designation = o.Designation,
                Cost = o.Cost,
            })) : new ObservableCollection<BOtherCostToSimulate>();
            // The IsAddButton entry is appended last. It is kept out of the saved data by the
            // filter in ToNomenclatureSimulation.
            otherCosts.Add(new BOtherCostToSimulate() { IsAddButton = true });
            this.OtherCosts = otherCosts;
            
            
            AffectedKits = new ObservableCollection<BKitInUseToEdit>();
        }

        /// <summary>
        /// Create from NomenclatureSimulation
        /// </summary>
        /// <param name="src"></param>
        public BNomenclatureToSimulate(NomenclatureSimulationToEdit src)
        {

            // Restores both the reference values and their manual overrides, so personalized
            // values survive a save-and-load round trip.
            NomenclatureSimulationId = src.Id;
            NomenclatureId = src.NomenclatureId;
            AlternateNomenclatureId = src.AlternateNomenclatureId;
            IsActive = src.NomenclatureIsActive;
            Name = src.NomenclatureName;
            Color = src.NomenclatureColor;
            KitId = src.KitId;
            KitUsagePercent = src.KitUsagePercent;
            KitName = src.KitName;
            KitIsActive = src.KitIsActive;
            KitColor = src.KitColor;

            SimulationDate = src.SimulationDate;
            SimulationDuration = src.SimulationDuration;
            SimulationDistance = src.SimulationDistance;
            PonderationKmVellevex = src.PonderationKmVellevex;

            BasePrice = src.BasePrice;
            ManualBasePrice = src.ManualBasePrice;
            DepreciationPerSurfacePerDay = src.DepreciationPerSurfacePerDay;
            ManualDepreciationPerSurfacePerDay = src.ManualDepreciationPerSurfacePerDay;
            ManualMaintenanceCostPerSurface = src.ManualMaintenanceCostPerSurface;
            MaintenanceCostPerSurface = src.MaintenanceCostPerSurface;
            Surface = src.Surface;

            LunchPrimePrice = src.LunchPrimePrice;
            ManualLunchPrimePrice = src.ManualLunchPrimePrice;
            // Only the override is restored here. LunchPrimeTotalQuantity is computed again from
            // the staff rows loaded below.
            ManualLunchPrimeTotalQuantity = src.ManualLunchPrimeTotalQuantity;

            MarginRate = src.MarginRate;
            ManualMarginRate = src.ManualMarginRate;
            PonderationKmVellevex = src.PonderationKmVellevex;
            ManualPonderationKmVellevex = src.ManualPonderationKmVellevex;

            //Staff profiles
            this.StaffProfilesInNomenclature = new ObservableCollection<BStaffProfileInNomenclatureToSimulate>();
            // The empty collection was assigned through the setter before the rows are added. Each
            // Add therefore passes through the CollectionChanged handler, which subscribes the row
            // and re-announces the totals once per row.
            if (src.StaffProfiles != null)
            {
                foreach (var staffProfile in src.StaffProfiles)
                {
                    // Unlike the edited-nomenclature path, these rows carry their saved manual
                    // values and the hour cost captured at save time.
                    StaffProfilesInNomenclature.Add(new BStaffProfileInNomenclatureToSimulate()
                    {
                        NomenclatureSimulationStaffProfileId = staffProfile.Id,
                        NomenclatureId = src.NomenclatureId,
                        StaffProfile = staffProfile.StaffProfile,
                        QuantityAssemblyHours = staffProfile.QuantityAssemblyHours,
                        ManualQuantityAssemblyHours = staffProfile.ManualQuantityAssemblyHours,
                        QuantityDisassemblyHours = staffProfile.QuantityDisassemblyHours,
                        ManualQuantityDisassemblyHours = staffProfile.ManualQuantityDisassemblyHours,
                        StaffProfileOrder = staffProfile.StaffProfileOrder,
                        HourCostStartDate = staffProfile.HourCostStartDate,
                        HourCost = staffProfile.HourCost,
                        ManualHourCost = staffProfile.ManualHourCost,
                        ManualHasLunchPrime = staffProfile.ManualHasLunchPrime,
                        ManualLunchQuantity = staffProfile.ManualLunchQuantity,
                    });
                }
            }

            //vehiclesInNomenclature
            this.VehiclesInNomenclature = new ObservableCollection<BVehicleInNomenclatureToSimulate>();
            if (src.Vehicles != null)
            {
                foreach (var vehicle in src.Vehicles)
                {
                    // Vehicle rows keep the fuel cost and start date captured at save time, along
                    // with their overrides.
                    VehiclesInNomenclature.Add(new BVehicleInNomenclatureToSimulate
                    {
                        NomenclatureSimulationVehicleId = vehicle.Id,
                        NomenclatureId = src.NomenclatureId,
                        Vehicle = vehicle.Vehicle,
                        JourneyQuantity = vehicle.JourneyQuantity,
                        ManualJourneyQuantity = vehicle.ManualJourneyQuantity,
                        FuelCostStartDate = vehicle.FuelCostStartDate,
                        FuelUnitCost = vehicle.FuelUnitCost,
                        ManualFuelUnitCost = vehicle.ManualFuelUnitCost,
                    });
                }
            }
            //OtherCosts
            this.OtherCosts = new ObservableCollection<BOtherCostToSimulate>();
            if (src.OtherCosts != null)
            {
                foreach (var otherCost in src.OtherCosts)
                {
                    // Id is the nomenclature's other-cost id and NomenclatureSimulationOtherCostId
                    // is the saved row's id. ToNomenclatureSimulation reverses exactly this
                    // mapping.
                    OtherCosts.Add(new BOtherCostToSimulate
                    {
                        Id = otherCost.OtherCostId,
                        NomenclatureSimulationOtherCostId = otherCost.Id,
                        NomenclatureId = src.NomenclatureId,
                        IsActiveForSimulation = otherCost.IsActiveForSimulation,
                        Designation = otherCost.Designation,
                        ManualDesignation = otherCost.ManualDesignation,
                        Cost = otherCost.Cost,
                        ManualCost = otherCost.ManualCost
                    });
                }
            }
            // Appended after the saved rows so it stays the last entry, as in the other
            // construction paths.
            OtherCosts.Add(new BOtherCostToSimulate { IsAddButton = true });

            //AffectedKits
            AffectedKits = new ObservableCollection<BKitInUseToEdit>();
            // Each kit is copied into a new BKitInUseToEdit rather than shared with the source.
            if (src.AffectedKits != null) {
                foreach (var kit in src.AffectedKits)
                {
                    AffectedKits.Add(new BKitInUseToEdit
                    {
                        Id = kit.Id,
                        NomenclatureSimulationId = kit.NomenclatureSimulationId,
                        Name = kit.Name,
                        Designation = kit.Designation,
                        Color = kit.Color,
                        IsActive = kit.IsActive,
                        Nomenclature = kit.Nomenclature,
                        State = kit.State,
                        UsagePercent = kit.UsagePercent,
                        Availability_DateBegin = kit.Availability_DateBegin,
                        Availability_DateEnd = kit.Availability_DateEnd,
                        Availability_IsAvailable = kit.Availability_IsAvailable
                    });
                }
            }

        }


        public NomenclatureSimulationToEdit ToNomenclatureSimulation()
        {
            // Persists the reference and manual values side by side. GlobalVellevexCost and
            // GlobalCost are evaluated once here and stored as a snapshot of the current totals.
            var nomenclatureSimulation = new NomenclatureSimulationToEdit
            {
                Id = NomenclatureSimulationId,
                NomenclatureId = NomenclatureId,
                AlternateNomenclatureId = this.AlternateNomenclatureId,
                NomenclatureIsActive = this.IsActive,
                NomenclatureName = this.Name,
                NomenclatureColor = this.Color,
                KitId = this.KitId,
                KitUsagePercent = this.KitUsagePercent,
                KitIsActive = this.KitIsActive,
                KitName =KitName,
                KitColor =KitColor,
                SimulationDate = SimulationDate,
                SimulationDuration = SimulationDuration,
                SimulationDistance = SimulationDistance,
                PonderationKmVellevex = this.PonderationKmVellevex,
                ManualPonderationKmVellevex = this.ManualPonderationKmVellevex,
                BasePrice = BasePrice,
                ManualBasePrice = ManualBasePrice,
                DepreciationPerSurfacePerDay = DepreciationPerSurfacePerDay,
                ManualDepreciationPerSurfacePerDay = this.ManualDepreciationPerSurfacePerDay,
                ManualMaintenanceCostPerSurface = this.ManualMaintenanceCostPerSurface,
                MaintenanceCostPerSurface = MaintenanceCostPerSurface,
                Surface = Surface,
                LunchPrimePrice = LunchPrimePrice,
                ManualLunchPrimePrice = ManualLunchPrimePrice,
                ManualLunchPrimeTotalQuantity = ManualLunchPrimeTotalQuantity,
                MarginRate = MarginRate,
                ManualMarginRate = ManualMarginRate,
                GlobalVellevexCost = this.GlobalVellevexCost,
                GlobalCost = this.GlobalCost,
            };

            // Each list defaults to empty, so a null collection on this object gives an empty list
            // rather than null.
            nomenclatureSimulation.StaffProfiles = new List<NomenclatureSimulationStaffProfileToEdit> ();
            if (this.StaffProfilesInNomenclature != null)
            {
                // Row Ids are the simulation row ids, which are null for rows created from an
                // edited nomenclature.
                nomenclatureSimulation.StaffProfiles = this.StaffProfilesInNomenclature.Select(o => new NomenclatureSimulationStaffProfileToEdit
                {
                    Id = o.NomenclatureSimulationStaffProfileId,
                    StaffProfile = o.StaffProfile,
                    QuantityAssemblyHours = o.QuantityAssemblyHours,
                    ManualQuantityAssemblyHours = o.ManualQuantityAssemblyHours,
                    QuantityDisassemblyHours = o.QuantityDisassemblyHours,
                    ManualQuantityDisassemblyHours = o.ManualQuantityDisassemblyHours,
                    StaffProfileOrder = o.StaffProfileOrder,
                    HourCostStartDate = o.HourCostStartDate,
                    HourCost = o.HourCost,
                    ManualHourCost = o.ManualHourCost,
                    ManualHasLunchPrime = o.ManualHasLunchPrime,
                    ManualLunchQuantity = o.ManualLunchQuantity
                })?.ToList();

            }

            nomenclatureSimulation.Vehicles = new List<NomenclatureSimulationVehicleToEdit>();
            if (this.VehiclesInNomenclature != null)
                nomenclatureSimulation.Vehicles = this.VehiclesInNomenclature.Select(o => new NomenclatureSimulationVehicleToEdit
                {
                    Id = o.NomenclatureSimulationVehicleId,
                    Vehicle = o.Vehicle,
                    JourneyQuantity = o.JourneyQuantity,
                    ManualJourneyQuantity = o.ManualJourneyQuantity,
                    FuelCostStartDate = o.FuelCostStartDate,
                    FuelUnitCost = o.FuelUnitCost,
                    ManualFuelUnitCost = o.ManualFuelUnitCost
                })?.ToList();

            //Othercosts
            nomenclatureSimulation.OtherCosts = new List<NomenclatureSimulationOtherCostToEdit>();
            // Drops the add-button entry, so only real cost rows are saved.
            if (this.OtherCosts != null)
                nomenclatureSimulation.OtherCosts = this.OtherCosts.Where(o => !o.IsAddButton).Select(o => new NomenclatureSimulationOtherCostToEdit
                {
                    Id = o.NomenclatureSimulationOtherCostId,
                    OtherCostId = o.Id,
                    IsActiveForSimulation = o.IsActiveForSimulation,
                    Designation = o.Designation,
                    ManualDesignation = o.ManualDesignation,
                    Cost = o.Cost,
                    ManualCost = o.ManualCost
                })?.ToList();
            
               
            //Kits affected
            nomenclatureSimulation.AffectedKits = new List<KitInUseToEdit>();
            if(this.AffectedKits != null)
                nomenclatureSimulation.AffectedKits = this.AffectedKits.Select(kit => new KitInUseToEdit()
                {
                    Id = kit.Id,
                    NomenclatureSimulationId = kit.NomenclatureSimulationId,
                    Name = kit.Name,
                    Designation = kit.Designation,
                    Color = kit.Color,
                    IsActive = kit.IsActive,
                    Nomenclature = kit.Nomenclature,
                    State = kit.State,
                    UsagePercent = kit.UsagePercent,
                    Availability_DateBegin = kit.Availability_DateBegin,
                    Availability_DateEnd = kit.Availability_DateEnd,
                    Availability_IsAvailable = kit.Availability_IsAvailable
                })?.ToList();

            return nomenclatureSimulation;

        }


        /// <summary>
        /// Refreshes the nomenclature-derived data in place while keeping this simulation's
        /// identity, kit, AffectedKits and its non-row manual overrides.
        /// </summary>
        public void ReloadNomenclature(BNomenclatureToEdit src, List<StaffProfileToList> allStaffProfiles, List<VehicleToList> allVehicles)
        {
            var simulationDefaultDurationInDays = 3;

            NomenclatureId = src.Id;
            IsActive = src.IsActive;
            Name = src.Name;
            Color = src.Color;

            // Existing date, duration and distance are kept. Defaults fill only the values that
            // are still null.
            if (SimulationDate == null) SimulationDate = DateTime.Now;
            if (SimulationDuration == null) SimulationDuration = simulationDefaultDurationInDays;
            if (SimulationDistance == null) SimulationDistance = 0;

            // Only the reference values are replaced. A kept manual value that now equals the new
            // reference value stops counting as personalized.
            this.BasePrice = src.BasePrice;
            this.DepreciationPerSurfacePerDay = src.DepreciationPerSurfacePerDay;
            this.MaintenanceCostPerSurface = src.MaintenanceCostPerSurface;
            this.Surface = src.Surface;


            // The rows are rebuilt from the nomenclature in the same way as in the constructor.
            // Manual values held by the previous rows are not carried over.
            var staffProfilesInNomenclature = (src.StaffProfilesInNomenclature != null) ? new ObservableCollection<BStaffProfileInNomenclatureToSimulate>(src.StaffProfilesInNomenclature.Select(o => new BStaffProfileInNomenclatureToSimulate()
            {
                NomenclatureId = o.NomenclatureId,
                StaffProfile = o.StaffProfile,
                QuantityAssemblyHours = o.QuantityAssemblyHours,
                QuantityDisassemblyHours = o.QuantityDisassemblyHours,
                StaffProfileOrder = o.StaffProfileOrder
            })) : new ObservableCollection<BStaffProfileInNomenclatureToSimulate>();
            if (allStaffProfiles != null)
            {
                foreach (var staffProfile in allStaffProfiles)
                {
                    if (!staffProfilesInNomenclature.Any(o => o.StaffProfile != null && o.StaffProfile.Id == staffProfile.Id))
                        staffProfilesInNomenclature.Add(new BStaffProfileInNomenclatureToSimulate()
                        {
                            NomenclatureId = null,
                            StaffProfile = staffProfile,
                            QuantityAssemblyHours = 0,
                            QuantityDisassemblyHours = 0,
                        });
                }
            }
            // Assigning a different instance detaches the old collection's CollectionChanged
            // handler and subscribes the new rows.
            this.StaffProfilesInNomenclature = staffProfilesInNomenclature;

            var vehiclesInNomenclature = (src.VehiclesInNomenclature != null) ? new ObservableCollection<BVehicleInNomenclatureToSimulate>(src.VehiclesInNomenclature.Select(o => new BVehicleInNomenclatureToSimulate()
            {
                NomenclatureId = o.NomenclatureId,
                Vehicle = o.Vehicle,
                JourneyQuantity = o.JourneyQuantity
            })) : new ObservableCollection<BVehicleInNomenclatureToSimulate>();
            if (allVehicles != null)
            {
                if (allVehicles != null)
                {
                    foreach (var vehicle in allVehicles)
                    {
                        if (!vehiclesInNomenclature.Any(o => o.Vehicle != null && o.Vehicle.Id == vehicle.Id))
                            vehiclesInNomenclature.Add(new BVehicleInNomenclatureToSimulate()
                            {
                                NomenclatureId = null,
                                Vehicle = vehicle,
                                JourneyQuantity = 0,
                            });
                    }
                }
            }
            this.VehiclesInNomenclature = vehiclesInNomenclature;

            var otherCosts = (src.OtherCosts != null) ? new ObservableCollection<BOtherCostToSimulate>(src.OtherCosts.Select(o => new BOtherCostToSimulate()
            {
                Id = o.Id,
                IsActiveForSimulation = true,
                NomenclatureId = o.NomenclatureId,
                Designation = o.Designation,
                Cost = o.Cost,
            })) : new ObservableCollection<BOtherCostToSimulate>();
            otherCosts.Add(new BOtherCostToSimulate() { IsAddButton = true });
            // Rebuilds the other costs with every row active and the add-button entry last.
            // Earlier activation choices and saved row ids are replaced.
            this.OtherCosts = otherCosts;

        }


        #endregion

        

        public void AffectKitForSimulation(KitToList? newKit)
        {
            // A null kit leaves every kit field unchanged. RemoveKitFromSimulation clears them
            // instead.
            if (newKit != null)
            {

                KitId = newKit.Id;
                // Example: with NomenclatureId 5, a kit whose nomenclature is 7 sets
                // AlternateNomenclatureId to 7. A kit on nomenclature 5, or with no nomenclature,
                // sets it to null.
                if (newKit.Nomenclature != null && newKit.Nomenclature.Id != NomenclatureId)
                    AlternateNomenclatureId = newKit.Nomenclature.Id;
                else AlternateNomenclatureId = null;
                KitIsActive = newKit.IsActive;
                KitName = newKit.Name;
                KitColor = newKit.Color;
            }
        }

        public void RemoveKitFromSimulation()
        {
            // Clears the same fields AffectKitForSimulation sets. KitUsagePercent is left as it
            // is.
            KitId = null;
            AlternateNomenclatureId = null;
            KitIsActive = null;
            KitName = null;
            KitColor = null;
        }
    }
}
