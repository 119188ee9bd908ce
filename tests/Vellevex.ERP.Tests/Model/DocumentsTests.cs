/*
 * Checks the amount calculations on document lines and whole documents, and the print models for
 * quotations and invoices. The print models insert subtotal lines, handle options and build the
 * total lines. Amounts are given as double in test data and cast to decimal. The print models are
 * built with French culture, and the label text is checked in that culture.
 */
using System.Globalization;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Tools;
using Xunit;

namespace Vellevex.ERP.Tests.Model;

public class DocumentsTests
{
    /// <summary>
    /// The print models take this culture, which gives labels such as "à 5,5 % :".
    /// </summary>
    private static readonly CultureInfo Fr = CultureInfo.GetCultureInfo("fr-FR");

    /// <summary>
    /// First row: 19.99 × 3 = 59.97, less 26.64 is 33.33 HT, VAT 6.666 rounds to 6.67, TTC 40.00.
    /// Second: with no unit price or quantity, the given 100 is used. Third: a 50 discount on 20 is
    /// capped at 20, so every amount is 0.
    /// </summary>
    [Theory]
    // totalHT, prix unitaire, quantité, remise, taux -> HT avant remise, remise, HT, TVA, TTC
    [InlineData(null, 19.99, 3.0, 26.64, 0.2, 59.97, 26.64, 33.33, 6.67, 40.0)]
    [InlineData(100.0, null, null, null, 0.055, 100.0, null, 100.0, 5.5, 105.5)]
    [InlineData(null, 10.0, 2.0, 50.0, 0.2, 20.0, 20.0, 0.0, 0.0, 0.0)]
    public void A_line_gives_its_HT_after_discount_VAT_and_TTC(double? total, double? unit, double? qty, double? discount, double rate,
        double before, double? discountOut, double ht, double tva, double ttc)
    {
        var r = DocumentsCalculs.GetDocumentLineCalculs((decimal?)total, (decimal?)unit, (decimal?)qty, (decimal?)discount, (decimal)rate);

        Assert.Equal(new decimal?[] { (decimal)before, (decimal?)discountOut, (decimal)ht, (decimal)tva, (decimal)ttc },
            new[] { r.TotalHTBeforeDiscount, r.DiscountValueHT, r.TotalHT, r.TotalTVA, r.TotalTTC });
    }

    [Fact]
    public void Document_totals_split_options_and_discounts_and_give_one_VAT_per_rate()
    {
        // Before-discount HT is HT plus the discount; an optional line counts as selected only
        // when it is included in the total.
        DocumentLineForCalculs Line(decimal ht, decimal rate, bool inTotal = true, bool optional = false, bool inOption = false, decimal discount = 0)
            => new() { TotalHT = ht, TotalHTBeforeDiscount = ht + discount, DiscountValueHT = discount, VATRate = rate, IsIncludedInTotal = inTotal, IsOptional = optional, IsOptionalSelected = optional && inTotal, IsIncludedInOption = inOption };

        // Expected: 150 HT without options (100 + 50); selected options 40 (30 + 10); unselected
        // 40; before discounts 210 (120 + 50 + 30 + 10); after the 20 discount 190; VAT 2.75 at
        // 5.5 % plus 28 at 20 % on 140; TTC 220.75. The empty line adds nothing.
        var r = DocumentsCalculs.GetDocumentCalculs(new[]
        {
            Line(100, 0.2m, discount: 20), Line(50, 0.055m), new DocumentLineForCalculs { IsIncludedInTotal = true },
            Line(30, 0.2m, optional: true), Line(10, 0.2m, inOption: true), Line(40, 0.2m, inTotal: false, optional: true),
        });

        Assert.True(r.HasOptions && r.HasRemises);
        Assert.Equal(new decimal?[] { 150, 40, 40, 210, 20, 190, 190, 30.75m, 220.75m },
            new[] { r.TotalHTHorsOptions, r.TotalHTOptionsSelectionees, r.TotalHTOptionsNonSelectionees, r.TotalHTAvantRemises, r.TotalHTRemises, r.TotalHTApresRemises, r.TotalHT, r.TotalTVA, r.TotalTTC });
        // One VAT entry per rate, listed by ascending rate.
        Assert.Equal(new[] { (0.055m, 50m, 2.75m), (0.2m, 140m, 28m) }, r.VATCalculs.Select(o => (o.Rate, o.AmountHT, o.AmountVAT)));
    }

    [Fact]
    public void Quotation_print_adds_subtotals_without_unselected_options_and_the_total_lines()
    {
        short i = 0;
        // A line without an amount acts as a section heading that asks for a subtotal.
        QuotationLineToEdit Line(short level, string name, double? ht = null, double rate = 0.2, bool optional = false, bool selected = false)
            => new() { LineIndex = i++, LineLevel = level, Designation = name, Quantity = ht == null ? null : 1, UnitPriceForced = (decimal?)ht, TotalHT = (decimal?)ht, VATRate = new VATRateToList { Rate = (decimal)rate }, HasSubTotal = ht == null, IsOptional = optional, IsOptionalSelected = selected };

        var quotation = new QuotationToEdit
        {
            TotalTTC = 208.75m,
            QuotationLines = [Line(0, "Section A"), Line(1, "Art 1", 100), Line(1, "Option", 40, optional: true), Line(1, "Option choisie", 30, optional: true, selected: true), Line(0, "Section B"), Line(1, "Art 2", 50, 0.055)]
        };

        var print = new QuotationToPrint(quotation, null, null, DocumentPrintType.Preview, null, Fr);

        // A subtotal line named "Sous-total HT " plus the section name follows the last line of
        // each section.
        Assert.Equal(["Section A", "Art 1", "Option", "Option choisie", "Sous-total HT Section A", "Section B", "Art 2", "Sous-total HT Section B"], print.QuotationLines.Select(o => o.Designation));
        // The Section A subtotal is 100 plus the selected option 30; the unselected option's 40 is
        // left out.
        Assert.Equal([130m, 50m], print.QuotationLines.Where(o => o.IsSubTotal).Select(o => o.TotalHT));
        // The amounts are 150 without options, 30 selected, 40 unselected, a label line with no
        // amount, 180 HT, VAT 2.75 at 5.5 % and 26 at 20 % on 130, then the quotation's TotalTTC
        // unchanged.
        Assert.Equal([150m, 30m, 40m, null, 180m, 2.75m, 26m, 208.75m], print.TotalLines.Select(o => o.Amount));
        Assert.EndsWith("à 5,5 % :", print.TotalLines[5].Designation);
        // The Preview print type gives the "SPECIMEN" watermark.
        Assert.Equal((quotation.TotalTTC, "SPECIMEN"), (print.TotalTTC, print.WatermarkText));
    }

    [Fact]
    public void Quotation_print_closes_a_nested_subtotal_first_and_counts_the_lines_of_a_selected_nested_option()
    {
        short i = 0;
        QuotationLineToEdit Line(short level, string name, double? ht = null, bool selected = false)
            => new() { LineIndex = i++, LineLevel = level, Designation = name, Quantity = ht == null ? null : 1, UnitPriceForced = (decimal?)ht, TotalHT = (decimal?)ht, VATRate = new VATRateToList { Rate = 0.2m }, HasSubTotal = ht == null, IsOptional = selected, IsOptionalSelected = selected };

        var quotation = new QuotationToEdit
        {
            QuotationLines = [Line(0, "Section A"), Line(1, "Sous-section"), Line(2, "Art 1", 100), Line(0, "Section B"), Line(1, "Option", 10, true), Line(2, "Option choisie", 20, true), Line(3, "Détail", 5)]
        };

        var print = new QuotationToPrint(quotation, null, null, DocumentPrintType.Preview, null, Fr);

        // The nested sub-section is closed with its own subtotal before the subtotal of its parent
        // section.
        Assert.Equal(["Section A", "Sous-section", "Art 1", "Sous-total HT Sous-section", "Sous-total HT Section A", "Section B", "Option", "Option choisie", "Détail", "Sous-total HT Section B"], print.QuotationLines.Select(o => o.Designation));
        // Section B totals 10 + 20 + 5 = 35: the detail under the selected nested option counts
        // too.
        Assert.Equal([100m, 100m, 35m], print.QuotationLines.Where(o => o.IsSubTotal).Select(o => o.TotalHT));
        Assert.True(print.QuotationLines.Single(o => o.Designation == "Détail").IsIncludedInTotal);
    }

    [Fact]
    public void Invoice_print_closes_a_nested_subtotal_before_the_shallower_line_that_ends_it()
    {
        InvoiceLineToEdit Line(short index, short level, string name, decimal? ht = null)
            => new() { LineIndex = index, LineLevel = level, Designation = name, Quantity = ht == null ? null : 1, UnitPrice = ht, TotalHT = ht, VATRate = new VATRateToList { Rate = 0.2m }, HasSubTotal = ht == null };
        var invoice = new InvoiceToEdit { InvoiceLines = [Line(0, 0, "Section A"), Line(1, 1, "Sous-section"), Line(2, 2, "Art 1", 100), Line(3, 0, "Section B"), Line(4, 1, "Art 2", 50)] };

        var print = new InvoiceToPrint(invoice, null, DocumentPrintType.Final, null, null, new List<RegulationToList>(), Fr);

        // The lower-level line "Section B" closes the sub-section and then Section A, in that
        // order.
        Assert.Equal(["Section A", "Sous-section", "Art 1", "Sous-total HT Sous-section", "Sous-total HT Section A", "Section B", "Art 2", "Sous-total HT Section B"], print.InvoiceLines.Select(o => o.Designation));
        Assert.Equal([100m, 100m, 50m], print.InvoiceLines.Where(o => o.IsSubTotal).Select(o => o.TotalHT));
    }

    [Fact]
    public void Invoice_print_shows_deposits_payments_and_what_is_left_to_pay()
    {
        var invoice = new InvoiceToEdit
        {
            InvoiceLines =
            [
                new() { LineIndex = 0, LineLevel = 0, Designation = "Section", HasSubTotal = true },
                new() { LineIndex = 1, LineLevel = 1, Quantity = 1, UnitPrice = 110, DiscountValueHT = 10, TotalHT = 100, VATRate = new VATRateToList { Rate = 0.2m } },
                new() { LineIndex = 2, LineLevel = 1, Quantity = 1, UnitPrice = 50, TotalHT = 50, VATRate = new VATRateToList { Rate = 0.2m } },
            ]
        };
        // One payment is linked to a quotation (30) and one is not (20); both are deducted from
        // the total.
        var regulations = new List<RegulationToList> { new() { QuotationId = 1, Amount = 30 }, new() { Amount = 20 } };

        var print = new InvoiceToPrint(invoice, null, DocumentPrintType.Final, null, null, regulations, Fr);

        Assert.Equal([150m], print.InvoiceLines.Where(o => o.IsSubTotal).Select(o => o.TotalHT));
        // The amounts are 160 before discount, 10 discount, a label line, 150 HT, 30 VAT, 180 TTC,
        // then 30 and 20 paid, leaving 180 − 30 − 20 = 130.
        Assert.Equal([160m, 10m, null, 150m, 30m, 180m, 30m, 20m, 130m], print.TotalLines.Select(o => o.Amount));
        Assert.Equal("Reste à payer :", print.TotalLines[^1].Designation);
    }
}
