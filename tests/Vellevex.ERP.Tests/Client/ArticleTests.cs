using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Shared.Model;
using Xunit;

namespace Vellevex.ERP.Tests.Client;

[Collection("Client")]
public class ArticleTests(StandInClient client)
{
    [Fact]
    public async Task An_article_is_saved_found_read_and_deleted()
    {
        var sm = client.ServiceManager;
        var id = (await sm.ArticleSaveAsync(new BArticleToEdit { Code = "TAB-01", Name = "Table ronde", IsActive = true })).SavedItemId!.Value;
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
        var kit = new BKitToEdit { Name = "Kit mariage", IsActive = true, ArticlesInKit = new() };
        kit.ArticlesInKit.Add(new BArticleInKitToEdit { Article = new ArticleInKitToList { Id = 5 }, CurrentQuantityInKit = 12 });
        var id = (await sm.KitSaveAsync(kit)).SavedItemId!.Value;
        Assert.Contains((await sm.KitSearchAsync("mariage", null, null)).Items, k => k.Id == id);
        Assert.Equal(12, Assert.Single((await sm.KitGetForEditAsync(id)).ArticlesInKit).CurrentQuantityInKit);
        Assert.True((await sm.KitDeleteAsync(id)).IsDeleted);
    }

    [Fact]
    public async Task A_nomenclature_is_saved_found_read_and_its_simulation_saved_and_loaded()
    {
        var sm = client.ServiceManager;
        var id = (await sm.NomenclatureSaveAsync(new BNomenclatureToEdit { Name = "Stand 3x3", BasePrice = 600 })).SavedItemId!.Value;
        Assert.Contains((await sm.NomenclatureSearchAsync("stand", null, null, false, null, null, null)).Items, n => n.Id == id);
        var nomenclature = await sm.NomenclatureReadAsync(id);
        Assert.Equal(600, nomenclature.BasePrice);
        var opened = new BNomenclatureToEdit { Id = id };  // the editor opens an existing nomenclature so
        opened.Map(nomenclature);
        Assert.Equal(("Stand 3x3", 600m), (opened.Name, opened.BasePrice!.Value));

        var simulation = new BNomenclatureToSimulate(nomenclature, new List<StaffProfileToList> { new() { Id = 1 } }, new List<VehicleToList>()) { SimulationDistance = 40 };
        await sm.NomenclatureSimulationSaveAsync(simulation);
        Assert.Equal(simulation.NomenclatureSimulationId, simulation.Id);
        var loaded = await sm.NomenclatureSimulationGetForEditAsync(simulation.NomenclatureSimulationId);
        Assert.Equal(id, loaded.NomenclatureId);
        Assert.Equal(40, loaded.SimulationDistance);
        Assert.True((await sm.NomenclatureDeleteAsync(id)).IsDeleted);
    }

    [Fact]
    public async Task An_article_movement_is_recorded_and_found()
    {
        var sm = client.ServiceManager;
        var movement = new BMovementToEdit { MovementType = MovementType.Input, MovementDate = DateTime.Today, Comment = "Achat", MovementsArticles = new() };
        movement.MovementsArticles.Add(new BMovementArticleToEdit { ArticleId = 5, Quantity = 10 });
        var id = (await sm.MovementSaveAsync(movement)).SavedItemId!.Value;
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
        var id = (await sm.SaveGeneralAppFileAsync(new BGeneralAppFileToEdit { Name = "CGV", Extension = ".pdf", IsInvoiceDefault = true })).SavedItemId!.Value;
        Assert.True((await sm.GetGeneralAppFileForEditAsync(id)).IsInvoiceDefault);
        Assert.Contains((await sm.GetGeneralAppFileSearchAsync("cgv", null)).Items, f => f.Id == id);
        Assert.True((await sm.DeleteGeneralAppFileAsync(id)).IsDeleted);
    }

    [Fact]
    public async Task The_plannings_are_searched_over_a_period()
    {
        var sm = client.ServiceManager;
        var states = new List<QuotationState> { QuotationState.Accepted };
        Assert.NotNull(await sm.EvenementSearchAsync(new DateTime(2026, 6, 1), new DateTime(2026, 6, 30), states));
        Assert.NotNull(await sm.PlanArticleSearchAsync(new DateTime(2026, 6, 1), new DateTime(2026, 6, 30), states));
        Assert.NotNull(await sm.PlanStaffSearchAsync(new DateTime(2026, 6, 1), new DateTime(2026, 6, 30), states, new[] { 1 }));
    }
}
