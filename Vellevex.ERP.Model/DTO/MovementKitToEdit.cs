/*
 * Links a kit to a movement, with flat fields for the kit's name and color and for its
 * nomenclature's id, name and color.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class MovementKitToEdit
    {
        public int? MovementId { get; set; }
        public int? KitId { get; set; }
        public string KitName { get; set; }
        public string KitColor { get; set; }
        public int? NomenclatureId { get; set; }
        public string NomenclatureName { get; set; }
        public string NomenclatureColor { get; set; }
    }
}
