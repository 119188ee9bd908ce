/*
 * Editable nomenclature: name, designation, color, transport cost per km and comment, base price,
 * depreciation per surface per day, maintenance cost per surface, surface and accounting code.
 * Four lists hold its articles, staff profiles, vehicles and other costs. The article, vehicle and
 * other-cost items carry NomenclatureId.
 */
using System.Collections.Generic;

namespace Vellevex.ERP.Model.DTO
{
    public class NomenclatureToEdit
    {
        public int? Id { get; set; }
        public bool IsActive { get; set; }
        public string Name { get; set; }
        public string Designation { get; set; }
        public string Color { get; set; }
        public decimal? TransportCostKm { get; set; }
        public string TransportComment { get; set; }
        public decimal? BasePrice { get; set; }
        public decimal? DepreciationPerSurfacePerDay { get; set; }
        public decimal? MaintenanceCostPerSurface { get; set; }
        public decimal? Surface { get; set; }
        public string AccountingCode { get; set; }
        public List<ArticleInNomenclatureToEdit> ArticlesInNomenclature { get; set; }
        public List<StaffProfileInNomenclatureToEdit> StaffProfilesInNomenclature { get; set; }
        public List<VehicleInNomenclatureToEdit> VehiclesInNomenclature { get; set; }
        public List<OtherCostToEdit> OtherCosts { get; set; }
    }
}
