/*
 * Extends the base file metadata with a NomenclatureId link and an Order value.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class NomenclatureAppFileToEdit : AppFileToEdit
    {
        public int? NomenclatureId { get; set; }
        public int? Order { get; set; }
    }
}
