/*
 * Editable fuel cost: a FuelType, a nullable unit cost and a nullable start date, each raised as
 * an observable property.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BFuelCostToEdit : BObjectWithId
{
    [ObservableProperty]
    private FuelType fuelType;
    [ObservableProperty]
    private decimal? unitCost;
    [ObservableProperty]
    private DateTime? startDate;
}
