using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

/// <summary>
/// Classe de chargement de la liste des véhicules
/// </summary>
public class VehicleToList : ObjectWithId
{
    /// <summary>
    /// Désignation du véhicule
    /// </summary>
    public string? Designation { get; set; }

    /// <summary>
    /// Indique si le véhicule est actif
    /// </summary>
    public bool IsActive { get; set; }

    /// <summary>
    /// Immatriculation du véhicule
    /// </summary>
    public string? Identification { get; set; }

    /// <summary>
    /// Consommation / 100km
    /// </summary>
    public decimal? Consumption100km { get; set; }

    /// <summary>
    /// Retourne l'affichage de la consomation en fonction du type de carburrant
    /// </summary>
    public string? Consumption100kmDisplay => Consumption100km.HasValue ? $"{Consumption100km.Value:N} {Enums.GetUnite(FuelType)}" : null;

    /// <summary>
    /// Type de carburrant
    /// </summary>
    public FuelType FuelType { get; set; }

    /// <summary>
    /// Retourne l'affichage du carburrant
    /// </summary>
    public string FuelTypeDisplay => Enums.GetDesignation(FuelType);

    /// <summary>
    /// Retourne l'affichage de l'unité de base du carburrant
    /// </summary>
    public string FuelTypeUnitDisplay => Enums.GetUniteBase(FuelType);
    /// <summary>
    /// Montant de depréciation matériel au km
    /// </summary>
    public decimal? DepreciationKm { get; set; }
    /// <summary>
    /// Retourne le montant de dépréciation tt en €/km
    /// </summary>
    public string? DepreciationKmDisplay => DepreciationKm.HasValue ? $"{DepreciationKm.Value:N} €/km" : null;

    /// <summary>
    /// Montant du coût d'entretien matériel au km
    /// </summary>
    public decimal? MaintenanceCostKm { get; set; }
    /// <summary>
    /// Retourne le montant du coût entretien en €/km
    /// </summary>
    public string? MaintenanceCostKmDisplay => MaintenanceCostKm.HasValue ? $"{MaintenanceCostKm.Value:N} €/km" : null;
}
