/*
 * Attachment row tied to a nomenclature, with a sort order.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class NomenclatureAppFileToList : AppFileToList
    {
        public int? NomenclatureId { get; set; }
        public int? Order { get; set; }
    }

}
