/*
 * A named cost of a nomenclature, linked by NomenclatureId, with a nullable amount.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class OtherCostToEdit
    {
        public int? Id { get; set; }
        public int? NomenclatureId { get; set; }
        public string Designation { get; set; }
        public decimal? Cost { get; set; }
    }
}
