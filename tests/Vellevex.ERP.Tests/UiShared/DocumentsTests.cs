/*
 * Checks the UI-side document models: quotation and invoice totals, building an invoice from a
 * quotation, credit notes and duplicates, quotation state switching, and the preview of a
 * numbering. Totals are read straight after the lines change, with no refresh call in between.
 * Quantities are 1 and VAT is 20 % unless a test sets them.
 */
using System.Collections.ObjectModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Shared.Model;
using Xunit;

namespace Vellevex.ERP.Tests.UiShared;

public class DocumentsTests
{
    private static VATRateToList Vat(decimal rate) => new() { Rate = rate };

    /// <summary>
    /// The Id encodes level and price, e.g. level 1 with calculated 99 gives 199 and level 0 with
    /// 80 gives 80. This lets the invoice test recognise which source lines were copied.
    /// </summary>
    private static BQuotationLineToEdit QLine(short level, decimal? calculated, decimal? forced = null, bool optional = false, bool selected = false)
        => new() { Id = level * 100 + (int)(calculated ?? forced ?? 0), LineLevel = level, Quantity = 1, UnitPriceCalculated = calculated, UnitPriceForced = forced,
                   VATRate = Vat(0.2m), IsOptional = optional, IsOptionalSelected = selected };

    /// <summary>
    /// The 50 option is unticked, so it and its sub-line are left out and TotalHT is 100 + 10 =
    /// 110. The sub-line counts at its forced 20, not its calculated 99, so the option totals 70.
    /// Ticking the option raises TotalHT to 180, and the 70 moves from the third option amount to
    /// the second.
    /// </summary>
    [Fact]
    public void Quotation_totals_follow_levels_and_options_and_change_when_an_option_is_ticked()
    {
        // 100, option 50 et sa sous-ligne 20 (prix forcé), 10
        var quotation = new BQuotationToEdit
        {
            QuotationLines = new ObservableCollection<BQuotationLineToEdit>
            {
                QLine(0, 100), QLine(0, 50, optional: true), QLine(1, 99, forced: 20), QLine(0, 10),
            }
        };

        Assert.Equal(110m, quotation.TotalHT);
        Assert.Equal(132m, quotation.TotalTTC);
        Assert.Equal(new decimal?[] { 110, 0, 70 }, quotation.TotalLines_Options.Select(o => o.Amount));
        Assert.False(quotation.QuotationLines[2].IsIncludedInTotal);

        quotation.QuotationLines[1].IsOptionalSelected = true;

        Assert.Equal(180m, quotation.TotalHT);
        Assert.Equal(new decimal?[] { 110, 70, 0 }, quotation.TotalLines_Options.Select(o => o.Amount));
        Assert.True(quotation.QuotationLines[2].IsIncludedInOption);
    }

    private static BInvoiceToEdit Invoice()
    {
        var invoice = new BInvoiceToEdit { Id = 5, InvoiceNumber = "FA-001", State = InvoiceState.Facturée, PaymentModeId = 2, SendingDate = new DateTime(2025, 3, 10) };
        invoice.InvoiceLines = new ObservableCollection<BInvoiceLineToEdit>
        {
            new() { Id = 1, Quantity = 2, UnitPrice = 50, DiscountValueHT = 10, VATRate = Vat(0.2m), NbLineBreakAfter = 1 },
            new() { Id = 2, Quantity = 1, UnitPrice = 200, VATRate = Vat(0.055m) },
        };
        return invoice;
    }

    [Fact]
    public void Invoice_totals_give_discounts_and_one_VAT_line_per_rate()
    {
        var invoice = Invoice();

        Assert.Equal(new decimal?[] { 290, 29, 319 }, new[] { invoice.TotalHT, invoice.TotalVAT, invoice.TotalTTC });
        // The discount lines are the gross 300, the 10 discount and its ratio 10 / 300, shown to
        // five decimals. The 5.5 % VAT line comes before the 20 % one.
        Assert.Equal(new decimal?[] { 300, 10, 0.03333m }, invoice.TotalLines_Discount.Select(o => o.Amount));
        Assert.Equal(new decimal?[] { 11, 18 }, invoice.TotalLines_VAT.Select(o => o.Amount));

        invoice.InvoiceLines[1].Quantity = 2;
        Assert.Equal(490m, invoice.TotalHT);
    }

    /// <summary>
    /// The forced 60 replaces the calculated 80 and the unticked 50 option is dropped, so the lines
    /// are 100 + 60 + 30 = 190. The due date is the last day of the current month.
    /// </summary>
    [Fact]
    public void Invoice_from_a_quotation_keeps_the_selected_lines_at_their_price()
    {
        var quotation = new BQuotationToEdit
        {
            Id = 9, PaymentModeId = 3, QuotationObject = "Salon",
            QuotationLines = new ObservableCollection<BQuotationLineToEdit>
            {
                QLine(0, 100), QLine(0, 80, forced: 60), QLine(0, 50, optional: true), QLine(0, 30, optional: true, selected: true),
            }
        };

        var invoice = new BInvoiceToEdit(quotation);

        Assert.Equal(new decimal?[] { 100, 60, 30 }, invoice.InvoiceLines.Select(o => o.UnitPrice));
        Assert.Equal(new int?[] { 100, 80, 30 }, invoice.InvoiceLines.Select(o => o.QuotationLineId));
        Assert.Equal(190m, invoice.TotalHT);
        Assert.Equal((9, 3, "Salon", InvoiceState.Créée), (invoice.QuotationId.Value, invoice.PaymentModeId.Value, invoice.InvoiceObject, invoice.State));
        var today = DateTime.Today;
        Assert.Equal(new DateTime(today.Year, today.Month, DateTime.DaysInMonth(today.Year, today.Month)), invoice.DueDate);
    }

    /// <summary>
    /// The credit note keeps the amounts and the line breaks but clears ids, number, due date and
    /// payment mode. InitializeIds on the invoice keeps SendingDate and sets the due date two
    /// months after it, here 2025-05-10. On a credit note the due date stays null.
    /// </summary>
    [Fact]
    public void Credit_note_and_duplicate_of_an_invoice()
    {
        var invoice = Invoice();

        var avoir = invoice.ToAvoir();
        Assert.True(avoir.IsCredit);
        Assert.Null(avoir.DueDate);
        Assert.Null(avoir.PaymentModeId);
        Assert.Null(avoir.InvoiceNumber);
        Assert.Equal(InvoiceState.Créée, avoir.State);
        Assert.Equal(invoice.TotalTTC, avoir.TotalTTC);
        Assert.All(avoir.InvoiceLines, l => Assert.Null(l.Id));
        Assert.Equal(1, avoir.InvoiceLines[0].NbLineBreakAfter);

        invoice.InitializeIds();
        Assert.Null(invoice.Id);
        Assert.Null(invoice.InvoiceNumber);
        Assert.Equal(InvoiceState.Créée, invoice.State);
        Assert.Equal(invoice.SendingDate.Value.AddMonths(2), invoice.DueDate);
        Assert.All(invoice.InvoiceLines, l => Assert.Null(l.Id));

        avoir.InitializeIds();
        Assert.Null(avoir.DueDate);
    }

    [Fact]
    public void A_new_quotation_is_editable_and_the_switch_offers_its_next_states_and_those_of_a_sent_one()
    {
        var quotation = new BQuotationToEdit();
        Assert.False(quotation.IsNotEditable);

        var fromNew = new BQuotationSwitchState(new QuotationToList { Id = 1, State = quotation.State });
        // The first entry is a do-nothing choice, followed by the states reachable from a new
        // quotation.
        Assert.Equal(new[] { "(Ne rien faire)", "Rompu", "En attente", "Chiffré", "Signé" }, fromNew.AvailableStates.Values);

        var fromSent = new BQuotationSwitchState(new QuotationToList { Id = 2, State = QuotationState.Sent });
        Assert.Equal(new[] { QuotationState.NONE, QuotationState.Draft, QuotationState.PRICED, QuotationState.Accepted }, fromSent.AvailableStates.Keys);
    }

    [Theory]
    // le 30 juin d'exemple tombe avant septembre : l'exercice a commencé l'année d'avant
    [InlineData(CounterInitialisationMode.FiscalYearStart, 9, 9, -1)]
    [InlineData(CounterInitialisationMode.FiscalYearStart, 5, 5, 0)]
    [InlineData(CounterInitialisationMode.CalendarYear, 9, null, 0)]
    [InlineData(CounterInitialisationMode.FiscalYear, null, 1, 0)]
    public void Numbering_preview_of_the_year(CounterInitialisationMode mode, int? startMonth, int? expectedMonth, int yearOffset)
    {
        var numbering = new BNumberingToEdit { NumberFormat = "[A4]-[N3]", FiscalYearStartMonth = startMonth };

        // The mode is set after the initializer has set the start month. Choosing CalendarYear
        // clears the month, and choosing FiscalYear with no month sets it to 1.
        numbering.CounterInitialisationMode = mode;

        Assert.Equal(expectedMonth, numbering.FiscalYearStartMonth);
        Assert.StartsWith($"{DateTime.Now.Year + yearOffset}-", numbering.NumberSample);
    }
}
