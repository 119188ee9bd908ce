/*
 * Builds a settings screen that holds a vehicle list and four fuel-cost editors. Each editor is
 * built with one FuelType. The refresh core loads nothing, so running refresh on load fetches no
 * vehicle or fuel data in this class. Disposal disposes the vehicle list and all four editors.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class FullVehicleSettingsViewModel : ViewModelBase
{
    [ObservableProperty]
    private VehiclesViewModel vehiclesVM = new VehiclesViewModel();

    /// <summary>
    /// The generated properties are FuelCosts_Gasoil_VM, FuelCosts_Super_VM, FuelCosts_Elec_VM and
    /// FuelCosts_Gaz_VM.
    /// </summary>
    [ObservableProperty]
    private FuelCostsViewModel fuelCosts_Gasoil_VM = new FuelCostsViewModel(FuelType.GasOil);
    [ObservableProperty]
    private FuelCostsViewModel fuelCosts_Super_VM = new FuelCostsViewModel(FuelType.Sp95);
    [ObservableProperty]
    private FuelCostsViewModel fuelCosts_Elec_VM = new FuelCostsViewModel(FuelType.Electricity);
    [ObservableProperty]
    private FuelCostsViewModel fuelCosts_Gaz_VM = new FuelCostsViewModel(FuelType.GNV);

    public FullVehicleSettingsViewModel() : base(null) { }

    public override string ViewTitle => "Tarifs des carburants";
    public override System.Windows.Media.Geometry ViewGeometry => FindGeometry("GeometryForFuelCost");

    protected override async Task OnLoadedAsync() => await this.RefreshCommand.ExecuteAsync(null);
    /// <summary>
    /// Returns a null result at once, without any service call.
    /// </summary>
    protected override async Task<object> RefreshCoreAsync() => await Task.FromResult<object>(null);
    
    protected override void DisposeManaged()
    {
        base.DisposeManaged();
        VehiclesVM?.Dispose();
        FuelCosts_Gasoil_VM?.Dispose(); FuelCosts_Super_VM?.Dispose(); FuelCosts_Elec_VM?.Dispose(); FuelCosts_Gaz_VM?.Dispose();
    }
}
