/*
 * Holds one staff profile's assembly and disassembly hours inside a nomenclature. The class
 * derives directly from ObservableObject, so it has no Id of its own.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BStaffProfileInNomenclatureToEdit : ObservableObject
    {
        /// <summary>
        /// NomenclatureId is a plain auto-property, so changing it raises no notification, unlike
        /// the generated properties below.
        /// </summary>
        public int? NomenclatureId { get; set; }

        [ObservableProperty]
        StaffProfileToList staffProfile;

        [ObservableProperty]
        decimal? quantityAssemblyHours;

        [ObservableProperty]
        decimal? quantityDisassemblyHours;

        [ObservableProperty]
        decimal? prodQuantityAssemblyHours;

        [ObservableProperty]
        decimal? prodQuantityDisassemblyHours;

        [ObservableProperty]
        int? staffProfileOrder;
    }
}
