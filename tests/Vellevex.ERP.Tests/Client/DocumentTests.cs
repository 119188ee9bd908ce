/*
 * Tests quotations, staff plans, activity reports, invoices, dunning, payments, invoice files and
 * accounting exports through the shared client's service manager. The longest test fills a
 * quotation from the line picker, saves it and sets its kit. It then numbers and generates it,
 * accepts it, duplicates it and attaches a file. The invoice tests generate an invoice and then
 * its first dunning, and show that an exported invoice leaves the export candidates and is listed
 * with its export. Within a test, later steps use ids and numbers produced by earlier ones, so the
 * steps must keep their order.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Shared.Model;
using Xunit;

namespace Vellevex.ERP.Tests.Client;

[Collection("Client")]
public class DocumentTests(StandInClient client)
{
    [Fact]
    public async Task A_quotation_is_made_from_the_picker_saved_generated_with_its_number_switched_and_duplicated()
    {
        var sm = client.ServiceManager;
        var articleId = (await sm.ArticleSaveAsync(new BArticleToEdit { Code = "CHAP-1020", Name = "Chapiteau 10x20", UnitPrice = 850m, IsActive = true })).SavedItemId!.Value;
        // The picker search gives the code in lower case and must find exactly the article just
        // saved.
        var picked = Assert.Single((await sm.DocumentLineItemsSearchAsync("chap-1020", null, null, false, null, null)).Items);
        // The customer is given only as a list item with id 42 and name Durand, and the search row
        // reports both back.
        var quotation = new BQuotationToEdit { QuotationObject = "Mariage Durand", Customer_Contractor = new CustomerToList { Id = 42, Name = "Durand" }, QuotationLines = new() };
        // Setting SelectedDocumentLineItem fills the line's ArticleId and Designation from the
        // picked article, as the next assertion checks before the save.
        quotation.QuotationLines.Add(new BQuotationLineToEdit { SelectedDocumentLineItem = picked, Quantity = 2, IsIncludedInTotal = true });
        Assert.Equal((articleId, "Chapiteau 10x20"), (quotation.QuotationLines[0].ArticleId!.Value, quotation.QuotationLines[0].Designation));
        var id = (await sm.QuotationSaveAsync(quotation)).SavedItemId!.Value;

        var row = Assert.Single((await sm.QuotationSearchAsync("durand")).Items, q => q.Id == id);
        Assert.Equal((42, "Durand"), (row.CustomerId_Contractor, row.Customer_Contractor_Name));
        var read = await sm.QuotationGetForEditAsync(id);
        var lineId = Assert.Single(read.QuotationLines).Id!.Value;
        // Only the kit argument is given; the line read back must then carry kit 77.
        await sm.QuotationLineSetKitAsync(lineId, null, 77, null);
        Assert.Equal(77, (await sm.QuotationGetForEditAsync(id)).QuotationLines.Single().KitId);

        // With this numbering, the first generated quotation is expected to be D, the current
        // year, a dash and the counter 0001; the duplicate generated later gets 0002.
        await sm.NumberingSaveAsync(new BNumberingToEdit { Title = "Devis", DocumentType = DocumentType.Quotation, NumberFormat = "D[A4]-[N4]", CounterInitialisationMode = CounterInitialisationMode.Year });
        // Generation receives the quotation as read before the kit was set. Afterwards the
        // quotation must be Sent, carry the new number and have an original file that can be
        // downloaded.
        var generated = await sm.QuotationGenerateAsync(read);
        Assert.Equal($"D{DateTime.Today.Year}-0001", generated.NewQuotationNumber);
        Assert.Equal(QuotationState.Sent, Assert.Single((await sm.QuotationSearchAsync("durand", new() { QuotationState.Sent })).Items).State);
        var sent = await sm.QuotationGetForEditAsync(id);
        Assert.Equal(generated.NewQuotationNumber, sent.QuotationNumber);
        Assert.NotNull(await sm.AppFileDownloadAsync(sent.OriginalAppFileId!.Value, sent.QuotationNumber, Directory.CreateTempSubdirectory().FullName, ".pdf"));

        await sm.QuotationSetStateAsync(id, QuotationState.Accepted, DateTime.Today);
        Assert.Equal(QuotationState.Accepted, (await sm.QuotationGetForEditAsync(id)).State);

        // The duplicate keeps the object but comes back with no id, no number and state Draft, so
        // saving it creates a new quotation whose line has a new id.
        var copy = await sm.QuotationGetForDuplicateAsync(id, 1);
        Assert.Equal((null, null, QuotationState.Draft), (copy.Id, copy.QuotationNumber, copy.State));
        Assert.Equal("Mariage Durand", copy.QuotationObject);
        var copyId = (await sm.QuotationSaveAsync(copy)).SavedItemId!.Value;
        Assert.NotEqual(lineId, (await sm.QuotationGetForEditAsync(copyId)).QuotationLines.Single().Id);
        Assert.Equal($"D{DateTime.Today.Year}-0002", (await sm.QuotationGenerateAsync(await sm.QuotationGetForEditAsync(copyId))).NewQuotationNumber);

        var dir = Directory.CreateTempSubdirectory().FullName;
        var bytes = Enumerable.Range(0, 9_000).Select(i => (byte)(i * 3)).ToArray();
        // The file attached to the original quotation must not be listed on its copy and must
        // download with the same 9,000 bytes.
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
        // Keeping only this quotation's plans leaves out plans of other quotations on the same
        // day.
        async Task<List<QuotationStaffPlanToList>> FoundAsync(DateTime date) => (await sm.QuotationStaffPlanSearchAsync(date)).Items.Where(p => p.QuotationId == quotationId).ToList();

        await sm.QuotationStaffPlanSaveAsync(Assignment(lefort, marchand));
        var found = await FoundAsync(day);
        // Staff names are read as first name followed by last name, and they are sorted before the
        // comparison.
        Assert.Equal(new[] { "Anne Marchand", "Jean Lefort" }, found.Select(p => p.Staff.FullName).Order());
        Assert.All(found, p => Assert.True(p.PlanDate == day && p.IsMontage && p.Quotation.QuotationObject == "Salon Martin"));
        Assert.True(found.Single(p => p.Staff.Id == lefort).IsManager);
        // A plan saved for one day is not found on the next day.
        Assert.Empty(await FoundAsync(day.AddDays(1)));

        await sm.QuotationStaffPlanSaveAsync(Assignment(marchand));   // an edit of the day replaces its assignment
        Assert.Equal(marchand, Assert.Single(await FoundAsync(day)).Staff.Id);
    }

    [Fact]
    public async Task Activity_reports_are_saved_listed_and_deleted()
    {
        var sm = client.ServiceManager;
        var start = new DateTime(2026, 6, 12);
        // The site times are 08:00 and 17:30 on the report day.
        var report = new BQuotationReportToEdit { ReportDate = start, RepasPanier = true, ChantierDebut = start.AddHours(8), ChantierFin = start.AddHours(17.5) };
        var id = (await sm.QuotationReportSaveAsync(report)).SavedItemId!.Value;
        var read = await sm.QuotationReportGetForEditAsync(id);
        Assert.True(read.RepasPanier);
        Assert.Equal(start.AddHours(8), read.ChantierDebut);
        var listed = Assert.Single((await sm.QuotationReportSearchAsync(null, start, start, null, null, null)).Items, r => r.Id == id);
        // The list row gives the site times as times of day, while the edit model holds full
        // dates.
        Assert.Equal((TimeSpan.FromHours(8), TimeSpan.FromHours(17.5)), (listed.ChantierDebut, listed.ChantierFin));
        await sm.QuotationReportsDeleteAsync(new[] { id });
        Assert.DoesNotContain((await sm.QuotationReportSearchAsync(null, start, start, null, null, null)).Items, r => r.Id == id);
    }

    [Fact]
    public async Task An_invoice_is_saved_previewed_generated_as_sent_and_due_for_its_first_dunning()
    {
        var sm = client.ServiceManager;
        // The level 1 settings have a 10-day delay. The invoice below was sent 60 days ago and
        // fell due 30 days ago, past that delay.
        var settingsId = (await sm.InvoiceDunningSettingsSaveAsync(new BInvoiceDunningSettingsToEdit { DunningLevel = 1, Title = "Première relance", DelayInDays = 10, Text1 = "Sauf erreur de notre part" })).SavedItemId!.Value;
        var invoice = new BInvoiceToEdit { InvoiceObject = "Location Festival", State = InvoiceState.Projet, SendingDate = DateTime.Today.AddDays(-60), DueDate = DateTime.Today.AddDays(-30) };
        var id = (await sm.InvoiceSaveAsync(invoice)).SavedItemId!.Value;

        // While the invoice is still a Projet, no dunning is proposed.
        Assert.Null(Assert.Single((await sm.InvoiceSearchAsync("festival", null, null, null, null, null, null, null)).Items).DunningToApply);
        var read = await sm.InvoiceGetForEditAsync(id);
        Assert.Equal("Location Festival", read.InvoiceObject);
        var pdf = (await sm.InvoicePrintPreviewAsync(read, false)).ReportData;
        // A PDF starts with the ASCII bytes %PDF, so the first four bytes show that the preview is
        // a PDF.
        Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));

        var generated = await sm.InvoiceGenerateAsync(read);
        Assert.False(string.IsNullOrEmpty(generated.NewInvoiceNumber));
        // After generation the invoice is found in state Envoye with the new number, and the level
        // 1 settings are now listed as the dunning to apply.
        var listed = Assert.Single((await sm.InvoiceSearchAsync("festival", new() { InvoiceState.Envoye }, null, null, null, null, null, null)).Items);
        Assert.Equal(generated.NewInvoiceNumber, listed.InvoiceNumber);
        Assert.Equal(settingsId, listed.DunningToApply?.Id);

        var dunning = await sm.InvoiceDunningGetForEditAsync(id, settingsId);
        Assert.Equal(("Première relance", 1, "Sauf erreur de notre part"), (dunning.InvoiceDunningSettings.Title, dunning.InvoiceDunningSettings.Level, dunning.Text1));
        // Generating the dunning records level 1 as the last dunning, after which the level 1
        // settings are no longer the ones to apply.
        await sm.InvoiceDunningGenerateAsync(dunning);
        listed = Assert.Single((await sm.InvoiceSearchAsync("festival", null, null, null, null, null, null, null)).Items);
        Assert.Equal(1, listed.LastDunning.DunningLevel);
        Assert.NotEqual(settingsId, listed.DunningToApply?.Id);
    }

    [Fact]
    public async Task The_invoice_editor_lists_the_general_files_and_those_of_its_articles()
    {
        var sm = client.ServiceManager;
        var articleId = (await sm.ArticleSaveAsync(new BArticleToEdit { Code = "PODIUM", Name = "Podium 2x1", IsActive = true })).SavedItemId!.Value;
        var otherArticleId = (await sm.ArticleSaveAsync(new BArticleToEdit { Code = "BARRIERE", Name = "Barrière", IsActive = true })).SavedItemId!.Value;
        // The file ids are given explicitly so the assertions can refer to them. Each article file
        // belongs to one article, and the general file is flagged as the invoice default.
        await sm.SaveArticleAppFileAsync(new BArticleAppFileToEdit { Id = 9001, ArticleId = articleId, Name = "notice-podium", Extension = ".pdf" });
        await sm.SaveArticleAppFileAsync(new BArticleAppFileToEdit { Id = 9002, ArticleId = otherArticleId, Name = "notice-barriere", Extension = ".pdf" });
        await sm.SaveGeneralAppFileAsync(new BGeneralAppFileToEdit { Id = 9003, Name = "CGV", Extension = ".pdf", IsInvoiceDefault = true });

        // Asking for one article returns only that article's file, along with the article's name.
        var articleFile = Assert.Single((await sm.InvoiceArticleAppFilesSearchAsync(new[] { articleId })).Items);
        Assert.Equal((9001, "Podium 2x1"), (articleFile.Id, articleFile.ArticleName));
        Assert.Contains((await sm.InvoiceGeneralAppFilesSearchAsync()).Items, f => f.Id == 9003 && f.IsInvoiceDefault);
    }

    [Fact]
    public async Task Dunning_settings_of_a_level_are_saved_and_listed()
    {
        var sm = client.ServiceManager;
        await sm.InvoiceDunningSettingsSaveAsync(new BInvoiceDunningSettingsToEdit { DunningLevel = 2, Title = "Deuxième relance", DelayInDays = 30 });
        Assert.Contains(await sm.InvoiceDunningSettingsSearchAsync(), s => s.DunningLevel == 2 && s.DelayInDays == 30);
    }

    [Fact]
    public async Task A_payment_is_recorded_listed_on_its_invoice_only_and_deleted_with_others()
    {
        var sm = client.ServiceManager;
        var invoiceId = (await sm.InvoiceSaveAsync(new BInvoiceToEdit { InvoiceObject = "Acompte salon", State = InvoiceState.Envoye, TotalTTC = 1000m })).SavedItemId!.Value;
        var id = (await sm.RegulationSaveAsync(new BRegulationToEdit { InvoiceId = invoiceId, Amount = 300m, DateRef = DateTime.Today })).SavedItemId!.Value;
        // A second payment, saved on another invoice id, shows that the search by invoice and the
        // remaining amount count only this invoice's payments.
        await sm.RegulationSaveAsync(new BRegulationToEdit { InvoiceId = invoiceId + 1000, Amount = 50m, DateRef = DateTime.Today });
        Assert.Equal(300m, (await sm.RegulationGetForEditAsync(id)).Amount);
        Assert.Equal(id, Assert.Single((await sm.RegulationsSearchAsync(invoiceId: invoiceId)).Items).Id);
        // The remaining amount is the total less the payments: 1000 - 300 = 700, with the 50 on
        // the other invoice left out.
        Assert.Equal(700m, Assert.Single((await sm.InvoiceSearchAsync("acompte salon", null, null, null, null, null, null, null)).Items).Regulation_RemainingAmount);

        await sm.RegulationsDeleteAsync(new[] { id });
        // After deletion the read yields either no result or one without an id, and both pass.
        Assert.Null((await sm.RegulationGetForEditAsync(id))?.Id);
    }

    [Fact]
    public async Task An_accounting_export_is_created_from_invoices_which_it_marks_listed_with_its_documents_and_deleted()
    {
        var sm = client.ServiceManager;
        // The customer's accounting code must appear in the export content right after the invoice
        // number, separated by a semicolon.
        var customer = new CustomerToList { Id = 501, Name = "Mairie de Lyon", AccountingCode = "411LYON" };
        var invoiceId = (await sm.InvoiceSaveAsync(new BInvoiceToEdit { InvoiceObject = "Fête des lumières", Customer_Billing = customer, Customer_Contractor = customer, TotalTTC = 1200m })).SavedItemId!.Value;
        var generated = await sm.InvoiceGenerateAsync(await sm.InvoiceGetForEditAsync(invoiceId));
        // Once generated, the invoice is a candidate for export.
        Assert.Contains((await sm.InvoicesSearchToExportAsync("lumières", null, null)).Items, i => i.Id == invoiceId);

        var id = (await sm.ExportInvoicesAsync(new List<int> { invoiceId }))!.Value;
        var export = Assert.Single((await sm.ExportsSearchAsync(null, DateTime.Today, DateTime.Today, null)).Items, e => e.Id == id);
        Assert.Contains($"{generated.NewInvoiceNumber};411LYON", export.ExportContent);
        // Once exported, the invoice is no longer offered for export.
        Assert.Empty((await sm.InvoicesSearchToExportAsync("lumières", null, null)).Items);
        // The export id goes in the seventh filter of the invoice search, which then returns the
        // exported invoice.
        Assert.Equal(invoiceId, Assert.Single((await sm.InvoiceSearchAsync(null, null, null, null, null, null, id, null)).Items).Id);
        var document = Assert.Single((await sm.ExportGetDocumenstFilesAsync(id)).Documents);
        // The export's document carries the invoice's number and the same original file id as the
        // invoice read back.
        Assert.Equal((generated.NewInvoiceNumber, (await sm.InvoiceGetForEditAsync(invoiceId)).OriginalAppFileId), (document.InvoiceNumber, document.OriginalAppFileId));

        await sm.ExportsDeleteAsync(new[] { id });
        Assert.DoesNotContain((await sm.ExportsSearchAsync(null, null, null, null)).Items, e => e.Id == id);
    }
}
