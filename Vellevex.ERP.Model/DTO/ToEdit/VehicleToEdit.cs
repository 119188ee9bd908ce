/*
 * Editable vehicle: Intitule, a nullable Power, an AssemblyColor string and an active flag.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class VehicleToEdit
    {
        public int? Id { get; set; }
        public string Intitule { get; set; }
        public decimal? Power { get; set; }
        public string AssemblyColor { get; set; }
        public bool IsActive { get; set; }
    }
}
