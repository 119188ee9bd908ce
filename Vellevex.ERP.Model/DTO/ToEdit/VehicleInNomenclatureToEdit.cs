/*
 * Places one vehicle, in list form, in a nomenclature with a quantity.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class VehicleInNomenclatureToEdit
    {
        public int? NomenclatureId { get; set; }
        public VehicleToList Vehicle { get; set; }
        public decimal? Quantity { get; set; }
    }
}
