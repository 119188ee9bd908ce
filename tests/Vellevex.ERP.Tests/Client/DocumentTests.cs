using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Shared.Model;
using Xunit;

namespace Vellevex.ERP.Tests.Client;

[Collection("Client")]
public class DocumentTests(StandInClient client)
{
    [Fact]
    public async Task A_quotation_is_saved_with_its_lines_found_switched_to_another_state_and_duplicated()
    {
        var sm = client.ServiceManager;
        var quotation = new BQuotationToEdit { QuotationObject = "Mariage Durand", State = QuotationState.Draft, QuotationLines = new() };
        quotation.QuotationLines.Add(new BQuotationLineToEdit { Designation = "Chapiteau 10x20", Quantity = 2, UnitPriceForced = 850m, IsIncludedInTotal = true });
        var id = (await sm.QuotationSaveAsync(quotation)).SavedItemId!.Value;

        Assert.Contains((await sm.QuotationSearchAsync("durand")).Items, q => q.Id == id);
        var read = await sm.QuotationGetForEditAsync(id);
        Assert.Equal("Chapiteau 10x20", Assert.Single(read.QuotationLines).Designation);

        await sm.QuotationSetStateAsync(id, QuotationState.Sent, DateTime.Today);
        Assert.Equal(QuotationState.Sent, (await sm.QuotationGetForEditAsync(id)).State);

        var copy = await sm.QuotationGetForDuplicateAsync(id, 1);
        Assert.Null(copy.Id);
        Assert.Equal("Mariage Durand", copy.QuotationObject);
        var copyId = (await sm.QuotationSaveAsync(copy)).SavedItemId!.Value;

        var dir = Directory.CreateTempSubdirectory().FullName;
        var bytes = Enumerable.Range(0, 9_000).Select(i => (byte)(i * 3)).ToArray();
        var appFileId = await client.UploadAsync(dir, "plan-salle.pdf", bytes);
        await sm.SaveQuotationSpecificAppFileAsync(new BQuotationSpecificAppFileToEdit { Id = appFileId, QuotationId = id, Name = "plan-salle", Extension = ".pdf" });
        Assert.Equal(appFileId, Assert.Single((await sm.GetQuotationSpecificAppFileSearchAsync(id, null, null)).Items).Id);
        Assert.Empty((await sm.GetQuotationSpecificAppFileSearchAsync(copyId, null, null)).Items);
        Assert.Equal(bytes, File.ReadAllBytes(await sm.AppFileDownloadAsync(appFileId, "plan-salle", dir, ".pdf")));

        Assert.NotEmpty((await sm.QuotationPrintPreviewAsync(read, false)).ReportData);
    }

    [Fact]
    public async Task Staff_assigned_to_a_quotation_day_are_saved_and_found_for_that_day()
    {
        var sm = client.ServiceManager;
        var day = new DateTime(2026, 6, 12);
        var quotationId = (await sm.QuotationSaveAsync(new BQuotationToEdit { QuotationObject = "Salon Martin", State = QuotationState.Accepted, QuotationLines = new() })).SavedItemId!.Value;
        var lefort = (await sm.StaffSaveAsync(new BStaffToEdit { FirstName = "Jean", LastName = "Lefort" })).SavedItemId!.Value;
        var marchand = (await sm.StaffSaveAsync(new BStaffToEdit { FirstName = "Anne", LastName = "Marchand" })).SavedItemId!.Value;
        BQuotationStaffPlansToEdit Assignment(params int[] staffIds)  // as the staff plan editor saves a quotation's day: its selected staff
        {
            var plan = new BQuotationStaffPlanToEdit(day, new QuotationToList { Id = quotationId }) { IsMontage = true };
            foreach (var staffId in staffIds)
                plan.Staffs.Add(new BStaffAffectationForQuotationToEdit(new StaffToList { Id = staffId }, isSelected: true, isManager: staffId == lefort, null));
            return new BQuotationStaffPlansToEdit { Items = { plan } };
        }
        async Task<List<QuotationStaffPlanToList>> FoundAsync(DateTime date) => (await sm.QuotationStaffPlanSearchAsync(date)).Items.Where(p => p.QuotationId == quotationId).ToList();

        await sm.QuotationStaffPlanSaveAsync(Assignment(lefort, marchand));
        var found = await FoundAsync(day);
        Assert.Equal(new[] { "Anne Marchand", "Jean Lefort" }, found.Select(p => p.Staff.FullName).Order());
        Assert.All(found, p => Assert.True(p.PlanDate == day && p.IsMontage && p.Quotation.QuotationObject == "Salon Martin"));
        Assert.True(found.Single(p => p.Staff.Id == lefort).IsManager);
        Assert.Empty(await FoundAsync(day.AddDays(1)));

        await sm.QuotationStaffPlanSaveAsync(Assignment(marchand));   // an edit of the day replaces its assignment
        Assert.Equal(marchand, Assert.Single(await FoundAsync(day)).Staff.Id);
    }

    [Fact]
    public async Task Activity_reports_are_saved_listed_and_deleted()
    {
        var sm = client.ServiceManager;
        var start = new DateTime(2026, 6, 12);
        var report = new BQuotationReportToEdit { ReportDate = start, RepasPanier = true, ChantierDebut = start.AddHours(8), ChantierFin = start.AddHours(17.5) };
        var id = (await sm.QuotationReportSaveAsync(report)).SavedItemId!.Value;
        var read = await sm.QuotationReportGetForEditAsync(id);
        Assert.True(read.RepasPanier);
        Assert.Equal(start.AddHours(8), read.ChantierDebut);
        var listed = Assert.Single((await sm.QuotationReportSearchAsync(null, start, start, null, null, null)).Items, r => r.Id == id);
        Assert.Equal((TimeSpan.FromHours(8), TimeSpan.FromHours(17.5)), (listed.ChantierDebut, listed.ChantierFin));
        await sm.QuotationReportsDeleteAsync(new[] { id });
        Assert.DoesNotContain((await sm.QuotationReportSearchAsync(null, start, start, null, null, null)).Items, r => r.Id == id);
    }

    [Fact]
    public async Task An_invoice_is_saved_found_by_text_and_previewed_as_a_document()
    {
        var sm = client.ServiceManager;
        var invoice = new BInvoiceToEdit { InvoiceObject = "Location Festival", State = InvoiceState.Projet };
        var id = (await sm.InvoiceSaveAsync(invoice)).SavedItemId!.Value;

        Assert.Contains((await sm.InvoiceSearchAsync("festival", null, null, null, null, null, null, null)).Items, i => i.Id == id);
        var read = await sm.InvoiceGetForEditAsync(id);
        Assert.Equal("Location Festival", read.InvoiceObject);
        var pdf = (await sm.InvoicePrintPreviewAsync(read, false)).ReportData;
        Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
    }

    [Fact]
    public async Task Dunning_settings_of_a_level_are_saved_and_listed()
    {
        var sm = client.ServiceManager;
        await sm.InvoiceDunningSettingsSaveAsync(new BInvoiceDunningSettingsToEdit { DunningLevel = 2, Title = "Deuxième relance", DelayInDays = 30 });
        Assert.Contains(await sm.InvoiceDunningSettingsSearchAsync(), s => s.DunningLevel == 2 && s.DelayInDays == 30);
    }

    [Fact]
    public async Task A_payment_is_recorded_found_and_deleted_with_others()
    {
        var sm = client.ServiceManager;
        var id = (await sm.RegulationSaveAsync(new BRegulationToEdit { InvoiceId = 12, Amount = 300m })).SavedItemId!.Value;
        Assert.Equal(300m, (await sm.RegulationGetForEditAsync(id)).Amount);
        await sm.RegulationsDeleteAsync(new[] { id });
        Assert.Null((await sm.RegulationGetForEditAsync(id))?.Id);
    }

    [Fact]
    public async Task An_accounting_export_is_created_from_invoices_listed_and_deleted()
    {
        var sm = client.ServiceManager;
        var id = (await sm.ExportInvoicesAsync(new List<int> { 3, 4 }))!.Value;
        Assert.Contains((await sm.ExportsSearchAsync(null, null, null, null)).Items, e => e.Id == id);
        await sm.ExportsDeleteAsync(new[] { id });
        Assert.DoesNotContain((await sm.ExportsSearchAsync(null, null, null, null)).Items, e => e.Id == id);
    }
}
