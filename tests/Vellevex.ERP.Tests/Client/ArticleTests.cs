/*
 * Exercises the ERP client's service manager for articles, article categories, kits, nomenclatures
 * and their simulations, stock movements, manifestation types, general files and the planning
 * views. Each test takes the service manager from the shared client fixture and saves entities
 * through the Save calls, using the new id from SavedItemId. It then checks that the matching
 * Search, GetForEdit or Read calls return what was saved, often deleting it at the end. The last
 * test builds a chain of nomenclature, kit, staff profile, staff and quotations, then queries the
 * three planning searches over one week.
 */
using System.Collections.ObjectModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Shared.Model;
using Xunit;

namespace Vellevex.ERP.Tests.Client;

/// <summary>
/// Every class in the xUnit collection "Client" shares one client instance, passed in through the
/// primary constructor, and their tests do not run in parallel with each other. Assertions look for
/// the saved id with Contains, so they stay true when other rows match the same search text.
/// </summary>
[Collection("Client")]
public class ArticleTests(StandInClient client)
{
    [Fact]
    public async Task An_article_is_saved_found_read_and_deleted()
    {
        var sm = client.ServiceManager;
        // SavedItemId is nullable, and Value throws if the save returned no id, so the test fails
        // at this step rather than at a later lookup.
        var id = (await sm.ArticleSaveAsync(new BArticleToEdit { Code = "TAB-01", Name = "Table ronde", IsActive = true })).SavedItemId!.Value;
        // The text "ronde" is only part of the saved name, and the other filters are left null or
        // false.
        Assert.Contains((await sm.ArticleSearchAsync("ronde", null, null, null, null, null, false, null)).Items, a => a.Id == id);
        Assert.Equal("TAB-01", (await sm.ArticleGetForEditAsync(id)).Code);
        Assert.True((await sm.ArticleDeleteAsync(id)).IsDeleted);
        Assert.NotEmpty((await sm.BarCodePrintAsync(new[] { id })).ReportData);
    }

    [Fact]
    public async Task Article_categories_are_saved_listed_and_deleted()
    {
        var sm = client.ServiceManager;
        var id = (await sm.ArticleCategorySaveAsync(new BArticleCategoryToEdit { Intitule = "Mobilier", IsActive = true })).SavedItemId!.Value;
        Assert.Contains((await sm.ArticleCategoriesSearchAsync("mobilier", null, null)).Items, c => c.Id == id);
        Assert.True((await sm.ArticleCategoryDeleteAsync(id)).IsDeleted);
    }

    [Fact]
    public async Task A_kit_is_saved_with_its_articles_and_read_back()
    {
        var sm = client.ServiceManager;
        // ArticlesInKit is created here because the next line adds to it; the kit is saved with
        // one article line of quantity 12.
        var kit = new BKitToEdit { Name = "Kit mariage", IsActive = true, ArticlesInKit = new() };
        kit.ArticlesInKit.Add(new BArticleInKitToEdit { Article = new ArticleInKitToList { Id = 5 }, CurrentQuantityInKit = 12 });
        var id = (await sm.KitSaveAsync(kit)).SavedItemId!.Value;
        Assert.Contains((await sm.KitSearchAsync("mariage", null, null)).Items, k => k.Id == id);
        // Assert.Single checks that the kit read back has exactly one article line and returns
        // that line, so its quantity is compared with 12.
        Assert.Equal(12, Assert.Single((await sm.KitGetForEditAsync(id)).ArticlesInKit).CurrentQuantityInKit);
        Assert.True((await sm.KitDeleteAsync(id)).IsDeleted);
    }

    [Fact]
    public async Task A_nomenclature_is_saved_found_read_and_its_simulation_saved_and_loaded()
    {
        var sm = client.ServiceManager;
        var articles = new ObservableCollection<BArticleInNomenclatureToEdit> { new() { Article = new ArticleInNomenclatureToList { Id = 5, Name = "Bâche 3x3" }, Quantity = 2 } };
        // The nomenclature is saved with a base price of 600 and one article line of quantity 2,
        // and both are read back below through different calls.
        var id = (await sm.NomenclatureSaveAsync(new BNomenclatureToEdit { Name = "Stand 3x3", BasePrice = 600, ArticlesInNomenclature = articles })).SavedItemId!.Value;
        Assert.Equal(2, Assert.Single(await sm.NomenclatureGetArticlesAsync(id)).Quantity);   // "Choisir" a nomenclature in the kit editor
        Assert.Contains((await sm.NomenclatureSearchAsync("stand", null, null, false, null, null, null)).Items, n => n.Id == id);
        // The nomenclature read here feeds the editor mapping and is also the source of the
        // simulation below.
        var nomenclature = await sm.NomenclatureReadAsync(id);
        Assert.Equal(600, nomenclature.BasePrice);
        var opened = new BNomenclatureToEdit { Id = id };  // the editor opens an existing nomenclature so
        // Map copies the read values into the editor model; BasePrice is nullable there, hence the
        // Value in the assertion.
        opened.Map(nomenclature);
        Assert.Equal(("Stand 3x3", 600m), (opened.Name, opened.BasePrice!.Value));

        // The simulation is built from the read nomenclature with one staff profile and no
        // vehicles; its distance of 40 must survive the save and the load.
        var simulation = new BNomenclatureToSimulate(nomenclature, new List<StaffProfileToList> { new() { Id = 1 } }, new List<VehicleToList>()) { SimulationDistance = 40 };
        await sm.NomenclatureSimulationSaveAsync(simulation);
        // The test expects the save to fill NomenclatureSimulationId with the same value as Id,
        // and the load below uses that id.
        Assert.Equal(simulation.NomenclatureSimulationId, simulation.Id);
        var loaded = await sm.NomenclatureSimulationGetForEditAsync(simulation.NomenclatureSimulationId);
        Assert.Equal(id, loaded.NomenclatureId);
        Assert.Equal(40, loaded.SimulationDistance);
        Assert.True((await sm.NomenclatureDeleteAsync(id)).IsDeleted);
    }

    [Fact]
    public async Task A_nomenclature_simulation_gets_the_costs_and_rates_in_force_on_its_date()
    {
        var sm = client.ServiceManager;
        var profileId = (await sm.StaffProfileSaveAsync(new BStaffProfileToEdit { Name = "Électricien", IsActive = true })).SavedItemId!.Value;
        // Three periods of costs and rates start on 1 January, 1 May and 1 September with a base
        // of 30, 40 and 50, and each value is derived from the base. For 40 this gives a fuel cost
        // of 40/20 = 2, a lunch cost of 40/2 = 20, a margin rate of 40/100 = 0.4 and a kilometre
        // rate of 40/50 = 0.8.
        foreach (var (start, cost) in new[] { (new DateTime(2024, 1, 1), 30m), (new DateTime(2024, 5, 1), 40m), (new DateTime(2024, 9, 1), 50m) })
        {
            await sm.StaffProfileCostSaveAsync(new BStaffProfileCostToEdit { StaffProfileId = profileId, HourCost = cost, StartDate = start });
            await sm.FuelCostSaveAsync(new BFuelCostToEdit { FuelType = FuelType.Super, UnitCost = cost / 20, StartDate = start });
            await sm.LunchCostSaveAsync(new BLunchCostToEdit { Cost = cost / 2, StartDate = start });
            await sm.MarginRateSaveAsync(new BMarginRateToEdit { Rate = cost / 100, StartDate = start });
            await sm.KilometerRateSaveAsync(new BKilometerRateToEdit { Rate = cost / 50, StartDate = start });
        }
        // Diesel has a single price of 1.5 from 1 March, so it is also in force on the simulation
        // date.
        await sm.FuelCostSaveAsync(new BFuelCostToEdit { FuelType = FuelType.Diesel, UnitCost = 1.5m, StartDate = new DateTime(2024, 3, 1) });
        var vehicles = new List<VehicleToList> { new() { Id = 1, FuelType = FuelType.Super }, new() { Id = 2, FuelType = FuelType.Diesel } };
        // The simulation date of 15 June 2024 falls in the period that starts on 1 May, so every
        // lookup below must return the 40-based values and not those of January or September.
        var simulation = new BNomenclatureToSimulate(new BNomenclatureToEdit { Name = "Podium" }, new List<StaffProfileToList> { new() { Id = profileId } }, vehicles) { SimulationDate = new DateTime(2024, 6, 15) };
        var date = simulation.SimulationDate!.Value;

        // The profile ids come from StaffProfilesInNomenclature, which is built from the list
        // given to the constructor. The single cost found must be 40 from 1 May.
        var hourCost = Assert.Single(await sm.StaffProfileCostsForSimulationAsync(date, simulation.StaffProfilesInNomenclature!.Select(p => p.StaffProfile!.Id).ToList()));
        Assert.Equal((profileId, 40m, new DateTime(2024, 5, 1)), (hourCost.StaffProfileId!.Value, hourCost.HourCost!.Value, hourCost.StartDate!.Value));
        // The fuel types are taken from the two vehicles, Super and Diesel, so one cost is
        // expected for each type.
        var fuelCosts = await sm.FuelCostsForSimulationAsync(date, simulation.VehiclesInNomenclature!.Select(v => v.Vehicle!.FuelType).ToList());
        // Sorting before the comparison removes any dependence on the service's order; Super
        // resolves to 2 (40/20) and Diesel to 1.5.
        Assert.Equal(new[] { (FuelType.Diesel, 1.5m), (FuelType.Super, 2m) }, fuelCosts.Select(f => (f.FuelType, f.UnitCost!.Value)).Order());
        Assert.Equal(20m, (await sm.LunchCostForSimulationAsync(date))!.Cost);
        Assert.Equal(0.4m, (await sm.MarginRateForSimulationAsync(date))!.Rate);
        Assert.Equal(0.8m, (await sm.KilometerRateForSimulationAsync(date))!.Rate);
    }

    [Fact]
    public async Task An_article_movement_is_recorded_and_found()
    {
        var sm = client.ServiceManager;
        var movement = new BMovementToEdit { MovementType = MovementType.Input, MovementDate = DateTime.Today, Comment = "Achat", MovementsArticles = new() };
        movement.MovementsArticles.Add(new BMovementArticleToEdit { ArticleId = 5, Quantity = 10 });
        var id = (await sm.MovementSaveAsync(movement)).SavedItemId!.Value;
        // With every filter null, the movement is looked up by its id among all movements.
        Assert.Contains((await sm.MovementSearchAsync(null, null, null, null, null)).Items, m => m.Id == id);
        Assert.Equal(10, Assert.Single((await sm.MovementGetForEditAsync(id)).MovementsArticles).Quantity);
    }

    [Fact]
    public async Task Manifestation_types_are_saved_listed_and_deleted()
    {
        var sm = client.ServiceManager;
        var id = (await sm.ManifestationTypeSaveAsync(new BManifestationTypeToEdit { Intitule = "Salon", IsActive = true })).SavedItemId!.Value;
        Assert.Equal("Salon", (await sm.ManifestationTypeGetForEditAsync(id)).Intitule);
        Assert.Contains((await sm.ManifestationTypesSearchAsync("salon")).Items, t => t.Id == id);
        Assert.True((await sm.ManifestationTypeDeleteAsync(id)).IsDeleted);
    }

    [Fact]
    public async Task General_files_are_saved_listed_and_deleted()
    {
        var sm = client.ServiceManager;
        // The file is flagged as the invoice default, and the flag is checked after it is read
        // back.
        var id = (await sm.SaveGeneralAppFileAsync(new BGeneralAppFileToEdit { Name = "CGV", Extension = ".pdf", IsInvoiceDefault = true })).SavedItemId!.Value;
        Assert.True((await sm.GetGeneralAppFileForEditAsync(id)).IsInvoiceDefault);
        Assert.Contains((await sm.GetGeneralAppFileSearchAsync("cgv", null)).Items, f => f.Id == id);
        Assert.True((await sm.DeleteGeneralAppFileAsync(id)).IsDeleted);
    }

    [Fact]
    public async Task The_plannings_are_searched_over_a_period()
    {
        var sm = client.ServiceManager;
        // DayOfWeek counts Sunday as 0, so (day + 6) % 7 gives the days since Monday, and 7 minus
        // that lands on the next Monday. On a Wednesday it is 7 - 2 = 5 days ahead; on a Monday it
        // is 7, never today.
        var monday = DateTime.Today.AddDays(7 - ((int)DateTime.Today.DayOfWeek + 6) % 7);   // next week
        // The general planning later reports this name and colour for the quotation line.
        var nomenclatureId = (await sm.NomenclatureSaveAsync(new BNomenclatureToEdit { Name = "Tente 5x5", Color = "#FF0000", IsActive = true })).SavedItemId!.Value;
        // Linking the kit to the nomenclature lets the article planning group the kit under it.
        var kitId = (await sm.KitSaveAsync(new BKitToEdit { Name = "Tente 5x5 n°1", IsActive = true, Nomenclature = new NomenclatureToList { Id = nomenclatureId }, ArticlesInKit = new() })).SavedItemId!.Value;
        var profileId = (await sm.StaffProfileSaveAsync(new BStaffProfileToEdit { Name = "Monteur chapiteaux", IsActive = true })).SavedItemId!.Value;
        var staffId = (await sm.StaffSaveAsync(new BStaffToEdit { FirstName = "Luc", LastName = "Perrin", StaffProfile = new StaffProfileToList { Id = profileId } })).SavedItemId!.Value;
        // Each quotation has its montage on the given day, the manifestation on the two days after
        // it and the demontage starting on the third, with one line using the nomenclature and kit
        // above.
        async Task<int> QuotationAsync(QuotationState state, DateTime montage)
        {
            var quotation = new BQuotationToEdit { State = state, MontageDebut = montage, ManifestationDebut = montage.AddDays(1), ManifestationFin = montage.AddDays(2), DemontageDebut = montage.AddDays(3), QuotationLines = new() };
            quotation.QuotationLines.Add(new BQuotationLineToEdit { Designation = "Tente", NomenclatureId = nomenclatureId, KitId = kitId, Quantity = 1 });
            return (await sm.QuotationSaveAsync(quotation)).SavedItemId!.Value;
        }
        // One quotation is accepted in the searched week, one is refused in the same week, and one
        // is accepted two weeks later, outside the period.
        var accepted = await QuotationAsync(QuotationState.Accepted, monday);
        var refused = await QuotationAsync(QuotationState.Refused, monday);
        var later = await QuotationAsync(QuotationState.Accepted, monday.AddDays(14));
        // Staff is planned only on the accepted quotation's montage day, and the staff planning
        // must return that plan.
        var plan = new BQuotationStaffPlanToEdit(monday, new QuotationToList { Id = accepted }) { IsMontage = true };
        plan.Staffs.Add(new BStaffAffectationForQuotationToEdit(new StaffToList { Id = staffId }, isSelected: true, isManager: false, null));
        await sm.QuotationStaffPlanSaveAsync(new BQuotationStaffPlansToEdit { Items = { plan } });

        // The end is one tick before the following Monday, so the period runs from Monday to the
        // last instant of Sunday; only Accepted quotations are requested.
        var (end, states) = (monday.AddDays(7).AddTicks(-1), new List<QuotationState> { QuotationState.Accepted });
        var general = (await sm.EvenementSearchAsync(monday, end, states)).Items;
        // The state filter leaves out the refused quotation, and the period leaves out the later
        // one.
        Assert.DoesNotContain(general, e => e.Id == refused || e.Id == later);
        var evenement = Assert.Single(general, e => e.Id == accepted);
        // The event runs from its montage start to its demontage start, three days later.
        Assert.Equal((monday, monday.AddDays(3)), (evenement.EvenementStartDate!.Value, evenement.EvenementEndDate!.Value));
        Assert.Equal(("Tente 5x5", "#FF0000"), (Assert.Single(evenement.Details).Nomenclature_Name, evenement.Details[0].Color));

        var articles = await sm.PlanArticleSearchAsync(monday, end, states);
        // BPlanArticle turns the search results into nomenclatures that hold their kits; this kit
        // must show one day, tied to the accepted quotation.
        var kit = new BPlanArticle(monday, end, articles.Nomenclatures, articles.Kits, articles.Items.ToList()).Nomenclatures.Single(n => n.NomenclatureId == nomenclatureId).Kits.Single();
        Assert.Equal((kitId, accepted), (kit.KitId, Assert.Single(kit.KitDays).Evenement.Id));

        // Filtering on the one profile created here means the staff found is the one saved with
        // that profile.
        var staffPlan = await sm.PlanStaffSearchAsync(monday, end, states, new[] { profileId });
        Assert.Contains(staffPlan.Items, e => e.Id == accepted);
        Assert.Equal(staffId, Assert.Single(staffPlan.Staffs).Id);
        Assert.Contains(staffPlan.StaffPlans, p => p.Staff?.Id == staffId && p.QuotationId == accepted && p.PlanDate == monday);
    }
}
