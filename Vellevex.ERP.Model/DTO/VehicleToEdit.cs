/*
 * Editable vehicle: designation, identification, FuelType and active flag, plus optional figures
 * for consumption per 100 km, depreciation per km and maintenance cost per km.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

public class VehicleToEdit
{
    public int? Id { get; set; }
    public string? Designation { get; set; }
    public bool IsActive { get; set; }
    public string? Identification { get; set; }
    public decimal? Consumption100km { get; set; }
    public FuelType FuelType { get; set; }
    public decimal? DepreciationKm { get; set; }
    public decimal? MaintenanceCostKm { get; set; }
}
