/*
 * Editable nomenclature holding descriptive fields, cost figures and four observable child lists:
 * articles, staff profiles, vehicles and other costs. Map copies a loaded nomenclature into this
 * instance field by field. Init then completes the vehicle and staff-profile lists against the
 * full reference lists and ensures OtherCosts exists. New rows are created by AddVehicle and
 * AddStaffProfile with zero quantities and the nomenclature's current Id. The Init methods only
 * add rows and never remove ones whose vehicle or profile is missing from the given lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BNomenclatureToEdit : BObjectWithId
    {
        /// <summary>
        /// New nomenclatures start active, and every collection starts null until Map, Init or a
        /// setter provides one.
        /// </summary>
        public BNomenclatureToEdit()
        {
            IsActive = true;
        }

        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        private string _designation;
        public string Designation
        {
            get { return _designation; }
            set { SetProperty(ref _designation, value); }
        }

        private string _color;
        public string Color
        {
            get { return _color; }
            set { SetProperty(ref _color, value); }
        }

        /// <summary>
        /// Kept as text, unlike the decimal cost fields. Nothing in this class parses or validates
        /// it.
        /// </summary>
        private string _transportCostKm;
        public string TransportCostKm
        {
            get { return _transportCostKm; }
            set { SetProperty(ref _transportCostKm, value); }
        }

        private string _transportComment;
        public string TransportComment
        {
            get { return _transportComment; }
            set { SetProperty(ref _transportComment, value); }
        }

        private decimal? _basePrice;
        public decimal? BasePrice
        {
            get { return _basePrice; }
            set { SetProperty(ref _basePrice, value); }
        }

        private decimal? _depreciationPerSurfacePerDay;
        public decimal? DepreciationPerSurfacePerDay
        {
            get { return _depreciationPerSurfacePerDay; }
            set { SetProperty(ref _depreciationPerSurfacePerDay, value); }
        }

        private decimal? _maintenanceCostPerSurface;
        public decimal? MaintenanceCostPerSurface
        {
            get { return _maintenanceCostPerSurface; }
            set { SetProperty(ref _maintenanceCostPerSurface, value); }
        }

        private decimal? _surface;
        public decimal? Surface
        {
            get { return _surface; }
            set { SetProperty(ref _surface, value); }
        }

        private string _accountingCode;
        /// <summary>
        /// Le code comptable utilisé pour la nomenclature
        /// </summary>
        public string AccountingCode
        {
            get { return _accountingCode; }
            set { SetProperty(ref _accountingCode, value); }
        }

        private ObservableCollection<BArticleInNomenclatureToEdit> _articlesInNomenclature;
        public ObservableCollection<BArticleInNomenclatureToEdit> ArticlesInNomenclature
        {
            get { return _articlesInNomenclature; }
            set { SetProperty(ref _articlesInNomenclature, value); }
        }

        private ObservableCollection<BStaffProfileInNomenclatureToEdit> _staffProfilesInNomenclature;
        public ObservableCollection<BStaffProfileInNomenclatureToEdit> StaffProfilesInNomenclature
        {
            get { return _staffProfilesInNomenclature; }
            set { SetProperty(ref _staffProfilesInNomenclature, value); }
        }

        private ObservableCollection<BVehicleInNomenclatureToEdit> _vehiclesInNomenclature;
        public ObservableCollection<BVehicleInNomenclatureToEdit> VehiclesInNomenclature
        {
            get { return _vehiclesInNomenclature; }
            set { SetProperty(ref _vehiclesInNomenclature, value); }
        }

        private ObservableCollection<BOtherCostToEdit> _otherCosts;
        public ObservableCollection<BOtherCostToEdit> OtherCosts
        {
            get { return _otherCosts; }
            set { SetProperty(ref _otherCosts, value); }
        }

        /// <summary>
        /// Reprend les valeurs de la nomenclature <paramref name="nomenclature"/> (chargée depuis le serveur)
        /// </summary>
        public void Map(BNomenclatureToEdit nomenclature)
        {
            // A null source leaves this instance unchanged.
            if (nomenclature == null)
                return;

            this.Id = nomenclature.Id;
            this.IsActive = nomenclature.IsActive;
            this.Name = nomenclature.Name;
            this.Designation = nomenclature.Designation;
            this.Color = nomenclature.Color;
            this.TransportCostKm = nomenclature.TransportCostKm;
            this.TransportComment = nomenclature.TransportComment;
            this.BasePrice = nomenclature.BasePrice;
            this.DepreciationPerSurfacePerDay = nomenclature.DepreciationPerSurfacePerDay;
            this.MaintenanceCostPerSurface = nomenclature.MaintenanceCostPerSurface;
            this.Surface = nomenclature.Surface;
            this.AccountingCode = nomenclature.AccountingCode;
            // The collections are assigned by reference, not copied, so later Init calls or row
            // edits on this instance also change the source's collections.
            this.ArticlesInNomenclature = nomenclature.ArticlesInNomenclature;
            this.StaffProfilesInNomenclature = nomenclature.StaffProfilesInNomenclature;
            this.VehiclesInNomenclature = nomenclature.VehiclesInNomenclature;
            this.OtherCosts = nomenclature.OtherCosts;
        }

        /// <summary>
        /// Runs vehicles first, then staff profiles, then OtherCosts. Afterwards
        /// VehiclesInNomenclature, StaffProfilesInNomenclature and OtherCosts are all non-null,
        /// while ArticlesInNomenclature is untouched. A null list argument makes the foreach throw
        /// NullReferenceException.
        /// </summary>
        public void Init(List<VehicleToList> vehicles, List<StaffProfileToList> staffProfiles)
        {
            this.InitVehicles(vehicles);
            this.InitStaffProfiles(staffProfiles);

            // Existing other-cost rows are kept, and an empty collection is created only when none
            // exists.
            if (this.OtherCosts == null)
            {
                this.OtherCosts = new ObservableCollection<BOtherCostToEdit>();
            }
        }
        public void InitVehicles(List<VehicleToList> vehicles)
        {
            // The collection is created here so that the lookup below never runs on null.
            if (this.VehiclesInNomenclature == null)
            {
                this.VehiclesInNomenclature = new ObservableCollection<BVehicleInNomenclatureToEdit>();
            }
            foreach (var vehicle in vehicles)
            {
                // Matching is by vehicle Id against the rows already present, which include rows
                // added earlier in this same loop. For example, with rows for vehicles 1 and 2 and
                // input [1, 2, 3, 3], only one row, for 3, is added. Rows whose Vehicle is null
                // never match.
                if (VehiclesInNomenclature.FirstOrDefault(o => o.Vehicle?.Id == vehicle.Id) == null)
                {
                    this.AddVehicle(vehicle);
                }
            }
        }
        /// <summary>
        /// Performs no duplicate check of its own, so calling it directly can add a second row for
        /// the same vehicle.
        /// </summary>
        public void AddVehicle(VehicleToList vehicle)
        {
            if (this.VehiclesInNomenclature == null)
            {
                this.VehiclesInNomenclature = new ObservableCollection<BVehicleInNomenclatureToEdit>();
            }
            // NomenclatureId copies the current Id. A nomenclature without an Id yet gives rows a
            // null NomenclatureId, and later Id changes are not pushed to existing rows.
            VehiclesInNomenclature.Add(new BVehicleInNomenclatureToEdit { Vehicle = vehicle, JourneyQuantity = 0, NomenclatureId = this.Id });
        }
        public void InitStaffProfiles(List<StaffProfileToList> profiles)
        {
            // Same pattern as InitVehicles: the collection is ensured first, and existing rows
            // keep their entered hours.
            if (this.StaffProfilesInNomenclature == null)
            {
                this.StaffProfilesInNomenclature = new ObservableCollection<BStaffProfileInNomenclatureToEdit>();
            }
            foreach (var profile in profiles)
            {
                // A profile is skipped when any row already references a profile with the same Id.
                // Rows with a null StaffProfile never match.
                if (StaffProfilesInNomenclature.FirstOrDefault(o => o.StaffProfile?.Id == profile.Id) == null)
                {
                    this.AddStaffProfile(profile);
                }
            }
        }
        public void AddStaffProfile(StaffProfileToList profile)
        {
            if (this.StaffProfilesInNomenclature == null)
            {
                this.StaffProfilesInNomenclature = new ObservableCollection<BStaffProfileInNomenclatureToEdit>();
            }
            // All four hour quantities start at 0 rather than null. The row takes the
            // nomenclature's current Id, which can be null.
            StaffProfilesInNomenclature.Add(new BStaffProfileInNomenclatureToEdit
            {
                StaffProfile = profile,
                QuantityAssemblyHours = 0,
                QuantityDisassemblyHours = 0,
                ProdQuantityAssemblyHours = 0,
                ProdQuantityDisassemblyHours = 0,
                NomenclatureId = this.Id,
            });
        }
    }
}
