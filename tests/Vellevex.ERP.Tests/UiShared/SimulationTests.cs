/*
 * Checks the cost simulation of a nomenclature, both when loading a saved simulation and when
 * starting a new one. A loaded simulation derives staff, vehicle, other and article costs from its
 * rows, adds them into a global cost, and compares the resulting margin with the target rate. The
 * test then converts it back for saving.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Model;
using Xunit;

namespace Vellevex.ERP.Tests.UiShared;

public class SimulationTests
{
    private static NomenclatureSimulationToEdit Saved() => new()
    {
        Id = 42, NomenclatureId = 7, AlternateNomenclatureId = 8, SimulationDuration = 2, SimulationDistance = 100,
        Surface = 10, DepreciationPerSurfacePerDay = 1, MaintenanceCostPerSurface = 2,
        BasePrice = 600, PonderationKmVellevex = 1.5m, LunchPrimePrice = 15, MarginRate = 0.25m,
        StaffProfiles = new()
        {
            // 14 h avec prime de repas : 2 repas
            new() { Id = 1, StaffProfile = new StaffProfileToList { Id = 1, HasLunchPrime = true }, QuantityAssemblyHours = 8, QuantityDisassemblyHours = 6, HourCost = 20 },
            new() { Id = 2, StaffProfile = new StaffProfileToList { Id = 2 }, QuantityAssemblyHours = 2, QuantityDisassemblyHours = 0, HourCost = 25, ManualHourCost = 30 },
        },
        Vehicles = new()
        {
            new() { Id = 3, Vehicle = new VehicleToList { Id = 1, Consumption100km = 10, DepreciationKm = 0.1m, MaintenanceCostKm = 0.05m }, JourneyQuantity = 2, FuelUnitCost = 2 },
        },
        OtherCosts = new()
        {
            new() { Id = 4, OtherCostId = 8, IsActiveForSimulation = true, Designation = "Grue", Cost = 50 },
            new() { Id = 5, OtherCostId = 9, IsActiveForSimulation = false, Designation = "Nacelle", Cost = 999 },
        },
    };

    [Fact]
    public void Simulation_costs_and_margins_and_save_of_a_loaded_simulation()
    {
        var simulation = new BNomenclatureToSimulate(Saved());

        Assert.Equal(30m, simulation.LunchPrimeTotalCost);
        Assert.Equal(370m, simulation.StaffCost);     // 14 h x 20 + 2 h x 30 + 2 repas x 15
        Assert.Equal(70m, simulation.VehicleCost);    // (2 x 10 / 100 + 0,15) /km x 100 km x 2 trajets
        Assert.Equal(50m, simulation.OtherCost);
        // Surface 10 x depreciation 1 x 2 days plus surface 10 x maintenance 2 gives 40. The total
        // cost is then 370 + 70 + 50 + 40 = 530.
        Assert.Equal(40m, simulation.ArticleOperationCost);
        Assert.Equal(530m, simulation.GlobalCost);
        Assert.Equal(800m, simulation.GlobalVellevexCost); // 600 + 100 km x 1,5 + 50
        // The margin is (800 − 530) / 800 = 0.3375, which is 8.75 points above the 0.25 target.
        // The sell price is 530 x 1.25.
        Assert.Equal(0.3375m, simulation.MarginCalcRateVellevex);
        Assert.Equal(8.75m, simulation.MarginDifference);
        Assert.True(simulation.IsMarginCalcOkay);
        Assert.Equal(662.5m, simulation.GlobalSellPriceCost);

        // A manual rate of 0.4 is above the 0.3375 reached, so the check fails.
        simulation.ManualMarginRate = 0.4m;
        Assert.False(simulation.IsMarginCalcOkay);

        // Both other costs are saved with their ids, including the inactive one left out of the
        // total.
        var toSave = simulation.ToNomenclatureSimulation();
        Assert.Equal(new (int?, int?)[] { (4, 8), (5, 9) }, toSave.OtherCosts.Select(o => (o.Id, o.OtherCostId)));
        Assert.Equal(new int?[] { 1, 2 }, toSave.StaffProfiles.Select(o => o.Id));
        Assert.Equal(800m, toSave.GlobalVellevexCost);
        Assert.Equal(530m, toSave.GlobalCost);
        Assert.Equal(8, toSave.AlternateNomenclatureId);
    }

    [Fact]
    public void New_simulation_from_a_nomenclature_lists_every_profile_and_vehicle()
    {
        var nomenclature = new BNomenclatureToEdit { Id = 7, BasePrice = 600 };
        var profiles = new List<StaffProfileToList> { new() { Id = 1 }, new() { Id = 2 } };
        var vehicles = new List<VehicleToList> { new() { Id = 1 } };

        // The new simulation has one row per staff profile and per vehicle. Its other costs hold
        // only the add-button row. The duration starts at 3, and with no hours entered the staff
        // cost is 0.
        var simulation = new BNomenclatureToSimulate(nomenclature, profiles, vehicles);

        Assert.Equal(new[] { 1, 2 }, simulation.StaffProfilesInNomenclature.Select(o => o.StaffProfile.Id));
        Assert.Single(simulation.VehiclesInNomenclature);
        Assert.True(simulation.OtherCosts.Single().IsAddButton);
        Assert.Equal(3m, simulation.SimulationDuration);
        Assert.Equal(0m, simulation.StaffCost);
    }
}
