/*
 * A kit's list view plus the simulation using it and its UsagePercent.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class KitInUseToEdit : KitToList
    {
        public int? NomenclatureSimulationId { get; set; }
        public decimal? UsagePercent { get; set; }
    }
}
