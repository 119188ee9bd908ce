/*
 * One other cost in a simulation, linked by OtherCostId and NomenclatureSimulationId. Its
 * designation and cost each have a Manual counterpart, and an active flag marks it for the
 * simulation.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class NomenclatureSimulationOtherCostToEdit
    {
        public int? Id { get; set; }
        public int? OtherCostId { get; set; }
        public int? NomenclatureSimulationId { get; set; }
        public bool IsActiveForSimulation { get; set; }
        public string Designation { get; set; }
        public string ManualDesignation { get; set; }
        public decimal? Cost { get; set; }
        public decimal? ManualCost { get; set; }
    }
}
