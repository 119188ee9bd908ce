/*
 * Builds the print model of an invoice. The constructor copies header, party, total and note
 * fields from the edited invoice, and takes delivery and event details from the source quotation
 * when one is given. It then walks the invoice lines in LineIndex order to produce the printable
 * line list, with blank rows and section subtotals inserted. Open sections are kept as LineEndInfo
 * entries, which ProcessLineEndInfo closes when a line at the same or a lower LineLevel arrives,
 * and again after the last line. The printable lines are then handed to DocumentsCalculs to build
 * the total block, followed by deposits, payments and the balance due.
 */
using Fenvanex.Framework.Net.Core.Extensions;
using Vellevex.ERP.Model.Constants;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Tools;

namespace Vellevex.ERP.Model.DTO;

public class InvoiceToPrint
{
    public int? Id { get; set; }
    public int? QuotationId { get; set; }
    public string? QuotationNumber { get; set; }
    public CustomerToList? Customer_Contractor { get; set; }
    public AddressToList? Address_Contractor { get; set; }
    public string? Entete_Contractor { get; set; }
    public CustomerToList? Customer_Billing { get; set; }
    public AddressToList? Address_Billing { get; set; }
    public string? Entete_Billing { get; set; }
    public CustomerToList? Customer_Delivery { get; set; }
    public AddressToList? Address_Delivery { get; set; }
    public string? Entete_Delivery { get; set; }
    public int? UserId { get; set; }
    public string? InvoiceNumber { get; set; }
    public InvoiceState State { get; set; }
    public int? PaymentModeId { get; set; }
    public string? CustomerHeader { get; set; }
    public string? PublicNote { get; set; }
    public bool HasPublicNote => PublicNote.HasContent();
    public string? PrivateNote { get; set; }
    public decimal? ArticlesTotalHT { get; set; }
    public decimal? TotalHT { get; set; }
    public decimal? TotalVAT { get; set; }
    public decimal? TotalTTC { get; set; }
    public RIBToList? Rib { get; set; }
    public DateTime? SendingDate { get; set; }
    public DateTime? DueDate { get; set; }
    public int? ManifestationTypeId { get; set; }
    public string? ManifestationTypeName { get; set; }
    public DateTime? ManifestationDebut { get; set; }
    public DateTime? ManifestationFin { get; set; }
    /// <summary>
    /// Builds the event label for the printout: the trimmed type name, or the default label when
    /// the name is blank, followed by the dates in the application culture's short date format.
    /// </summary>
    public string? ManifestationDescription
    {
        get
        {
            string? strEvent = "Évènement";
            if (!string.IsNullOrWhiteSpace(ManifestationTypeName))
            {
                strEvent = ManifestationTypeName.Trim();
            }
            // With both dates on the same day the result is "<type> le <date>", and on different
            // days it is "<type> du <start> au <end>". With only one date it is "<type> le <that
            // date>", and with no date it is just the type or the default label. Only the date
            // part is compared, so the time of day is ignored.
            if (ManifestationFin != null)
            {
                if (ManifestationDebut != null)
                {
                    if (ManifestationDebut.Value.Date == ManifestationFin.Value.Date)
                    {
                        strEvent = strEvent + " le " + ManifestationDebut.Value.ToString("d", Globalization.ApplicationCulture);
                    }
                    else
                    {
                        strEvent = strEvent + " du " + ManifestationDebut.Value.ToString("d", Globalization.ApplicationCulture) + " au " + ManifestationFin.Value.ToString("d", Globalization.ApplicationCulture);
                    }
                }
                else
                {
                    strEvent = strEvent + " le " + ManifestationFin.Value.ToString("d", Globalization.ApplicationCulture);
                }
            }
            else if (ManifestationDebut != null)
            {
                strEvent = strEvent + " le " + ManifestationDebut.Value.ToString("d", Globalization.ApplicationCulture);

            }
            return strEvent;
        }
    }

    public DateTime? MontageDebut { get; set; }
    public DateTime? DemontageFin { get; set; }
    public string? InvoiceObject { get; set; }
    public bool HasInvoiceObject => !string.IsNullOrWhiteSpace(InvoiceObject);
    public bool IsCredit { get; set; }
    public List<InvoiceLineToPrint>? InvoiceLines { get; set; }
    public List<TotalLineToPrint>? TotalLines { get; set; }
    public PrintSettingToPrint? PrintSetting { get; set; }
    public decimal? TotalAcomptes { get; set; }
    public decimal? TotalReglements { get; set; }
    public decimal? ResteAPayer { get; set; }
    public string WatermarkText { get; set; } = string.Empty;

    /// <summary>
    /// Leaves InvoiceLines, TotalLines and every total unset, and WatermarkText empty.
    /// </summary>
    public InvoiceToPrint()
    {

    }

    /// <summary>
    /// printType only decides the watermark. ci formats the amounts and rates in the VAT total
    /// rows, while the event description uses the application culture instead.
    /// </summary>
    public InvoiceToPrint(InvoiceToEdit invoice, QuotationToEdit? quotationSource, DocumentPrintType printType, PrintSettingToPrint printSetting, List<RIBToList>? ribs, List<RegulationToList>? regulations, System.Globalization.CultureInfo ci)
    {
        PrintSetting = printSetting;

        Id = invoice.Id;
        // A quotation passed in takes precedence over the invoice's own QuotationId. The delivery
        // party and event fields below come only from that quotation and stay null without it.
        QuotationId = quotationSource?.Id ?? invoice.QuotationId;

        Customer_Contractor = invoice.Customer_Contractor;
        Address_Contractor = invoice.Address_Contractor;
        Entete_Contractor = invoice.Entete_Contractor;
        Customer_Billing = invoice.Customer_Billing;
        Address_Billing = invoice.Address_Billing;
        Entete_Billing = invoice.Entete_Billing;
        QuotationNumber = quotationSource?.QuotationNumber;
        Customer_Delivery = quotationSource?.Customer_Delivery;
        Address_Delivery = quotationSource?.Address_Delivery;
        Entete_Delivery = quotationSource?.Entete_Delivery;

        ManifestationDebut = quotationSource?.ManifestationDebut;
        ManifestationFin = quotationSource?.ManifestationFin;
        ManifestationTypeId = quotationSource?.ManifestationTypeId;
        ManifestationTypeName = quotationSource?.ManifestationTypeName;

        InvoiceNumber = invoice.InvoiceNumber;
        State = invoice.State;
        PaymentModeId = invoice.PaymentModeId;
        CustomerHeader = invoice.CustomerHeader;
        PublicNote = invoice.PublicNote;
        PrivateNote = invoice.PrivateNote;

        ArticlesTotalHT = invoice.ArticlesTotalHT;
        TotalHT = invoice.TotalHT;
        TotalVAT = invoice.TotalVAT;
        TotalTTC = invoice.TotalTTC;
        // The balance due starts as the invoice's stored TTC total. It is replaced further down
        // only when there are regulations and the calculations return a result.
        ResteAPayer = invoice.TotalTTC;

        // The bank details are looked up by Id among the supplied ribs. The result is null when
        // the invoice has no RibId, when ribs is null, or when no entry matches.
        Rib = invoice.RibId != null ? ribs?.FirstOrDefault(o => o.Id == invoice.RibId) : null;

        SendingDate = invoice.SendingDate;
        DueDate = invoice.DueDate;
        InvoiceObject = invoice.InvoiceObject;
        IsCredit = invoice.IsCredit;
        InvoiceLines = new List<InvoiceLineToPrint>();

        // Only previews get the SPECIMEN watermark; every other print type leaves it empty.
        WatermarkText = printType == DocumentPrintType.Preview ? "SPECIMEN" : string.Empty;

        // Without source lines, InvoiceLines stays an empty list and TotalLines stays null, so no
        // total block is built.
        if (invoice.InvoiceLines != null)
        {
            List<LineEndInfo>? lineEndInfos = new List<LineEndInfo>();
            int i;
            // For each line, the sections it closes are emitted first. A closing subtotal and its
            // trailing blank rows therefore appear before this line's own leading blank rows and
            // the line itself.
            foreach (var line in invoice.InvoiceLines.OrderBy(o => o.LineIndex))
            {
                //On vas les retirer au fur et a masure qu'on arrive sur la ligne la niveau correspondant.
                ProcessLineEndInfo(lineEndInfos, invoice.InvoiceLines, line);

                //ajout des info pour sous-total

                if (line.HasSubTotal || line.NbLineBreakAfter > 0)
                {
                    // A section is opened by a line that asks for a subtotal or for blank rows
                    // after it. It is added after the closing check, so a line never closes its
                    // own section.
                    lineEndInfos.Add(new LineEndInfo
                    {
                        LineLevel = line.LineLevel,
                        Designation = line.Designation,
                        HasSubTotal = line.HasSubTotal,
                        NbLineBreakAfter = line.NbLineBreakAfter
                    });
                }

                if (line.TotalHT != null)
                {
                    //ajout du total de la lgine pour les sous totaux en cours
                    lineEndInfos.ForEach((o) => o.SubTotal = (o.SubTotal ?? 0) + line.TotalHT.Value);
                }

                if (line.NbLineBreakBefore > 0)
                {
                    for (i = 0; i < line.NbLineBreakBefore; i++)
                    {
                        InvoiceLines.Add(new InvoiceLineToPrint { IsEmpty = true });
                    }
                }

                //ajout de la ligne a imprimer

                var newLine = new InvoiceLineToPrint
                {
                    InvoiceId = line.InvoiceId,
                    ArticleId = line.ArticleId,
                    LineLevel = line.LineLevel,
                    LineLevelText = line.LineLevelText,
                    Code = line.Code,
                    Designation = line.Designation,
                    Quantity = line.Quantity,
                    VATRate = line.VATRate,
                    Unity = line.Unity,
                    UnitPrice = line.UnitPrice,
                    DiscountValueHT =  line.DiscountValueHT,
                    TotalHT = line.TotalHT,
                    TotalVAT = line.TotalVAT,
                    TotalTTC = line.TotalTTC,
                    LineIndex = line.LineIndex,
                    HasSubTotal = line.HasSubTotal,
                    NbLineBreakBefore = line.NbLineBreakBefore,
                    NbLineBreakAfter = line.NbLineBreakAfter,
                    IsIncludedInTotal = line.IsIncludedInTotal
                };
                InvoiceLines.Add(newLine);
            }
            //verification qui'il ne reste plus de sous totaux en cours

            while (lineEndInfos != null && lineEndInfos.Any())
            {
                // Without a current line, each call closes only the deepest remaining section and
                // measures its subtotal up to the end of the line list. The loop therefore runs
                // once per open section.
                ProcessLineEndInfo(lineEndInfos, invoice.InvoiceLines);
            }

            //Calcul des totaux à afficher pour la facture
            var artLines = InvoiceLines?.Where(o => o.IsStandard || o.IsSubTotalTitle).Select(o => o.ToDocumentLineForCalculs()).ToList();
            var documentCalculs = DocumentsCalculs.GetDocumentCalculs(artLines);
            var documentTotalLines = new List<TotalLineToPrint>();
            // When the calculation returns null, TotalLines is set to an empty list rather than
            // left null.
            if (documentCalculs != null)
            {
                // The options block and the discount block are printed only when present, and each
                // is closed by a separator row whose designation is "---:".
                if (documentCalculs.HasOptions)
                {
                    documentTotalLines.Add(new TotalLineToPrint { Designation = "Total HT (hors options) :", Amount = documentCalculs.TotalHTHorsOptions });
                    documentTotalLines.Add(new TotalLineToPrint { Designation = "Options sélectionnées :", Amount = documentCalculs.TotalHTOptionsSelectionees });
                    documentTotalLines.Add(new TotalLineToPrint { Designation = "Options non sélectionnées :", Amount = documentCalculs.TotalHTOptionsNonSelectionees, IsItalic = true });
                    documentTotalLines.Add(new TotalLineToPrint { Designation = "---:", IsSeparatorLine = true });
                }

                if (documentCalculs.HasRemises)
                {
                    documentTotalLines.Add(new TotalLineToPrint { Designation = "Total HT avant remises :", Amount = documentCalculs.TotalHTAvantRemises });
                    documentTotalLines.Add(new TotalLineToPrint { Designation = "Montant HT des remises :", Amount = documentCalculs.TotalHTRemises });
                    documentTotalLines.Add(new TotalLineToPrint { Designation = "---:", IsSeparatorLine = true });
                }

                documentTotalLines.Add(new TotalLineToPrint { Designation = "Total HT :", Amount = documentCalculs.TotalHT, IsBold = true });
                if (documentCalculs.VATCalculs != null)
                {
                    foreach (var vatCal in documentCalculs.VATCalculs)
                    {
                        // Each VAT rate gets one row: the designation shows the taxable base as
                        // currency and the rate as a percentage, both formatted with ci, and the
                        // amount is the VAT. With a French culture, a base of 100 at rate 0.2
                        // reads "100,00 € à 20 % :", because the "%" format multiplies by 100.
                        documentTotalLines.Add(new TotalLineToPrint { Designation = vatCal.AmountHT.ToString("C", ci) + " à " + vatCal.Rate.ToString("0.## %", ci) + " :", Amount = vatCal.AmountVAT, IsVAT = true });
                    }
                }
                documentTotalLines.Add(new TotalLineToPrint { Designation = "Total TTC :", Amount = documentCalculs.TotalTTC, IsBold = true });

                // Regulations linked to a quotation count as deposits and the others as payments.
                // Each group gets its own row only if it has entries.
                if (regulations != null && regulations.Any())
                {
                    if (regulations.Any(o => o.QuotationId.HasValue))
                    {
                        TotalAcomptes = regulations.Where(o => o.QuotationId.HasValue).Sum(o => o.Amount);
                        documentTotalLines.Add(new TotalLineToPrint { Designation = "Acomptes versés :", Amount = TotalAcomptes, IsBold = false });
                    }

                    if (regulations.Any(o => !o.QuotationId.HasValue))
                    {
                        TotalReglements = regulations.Where(o => !o.QuotationId.HasValue).Sum(o => o.Amount);
                        documentTotalLines.Add(new TotalLineToPrint { Designation = "Règlements :", Amount = TotalReglements, IsBold = false });
                    }

                    // The balance subtracts all regulations from the calculated TTC total, not
                    // from the invoice's stored TotalTTC. For example, TTC 1200 with a deposit of
                    // 300 and a payment of 400 leaves 500.
                    ResteAPayer = documentCalculs.TotalTTC - regulations.Sum(o => o.Amount);
                    documentTotalLines.Add(new TotalLineToPrint { Designation = "Reste à payer :", Amount = ResteAPayer, IsBold = true });

                }
            }
            TotalLines = documentTotalLines;
        }
    }


    /// <summary>
    /// Closes the deepest open section that the given line ends, meaning one whose LineLevel is
    /// equal to or greater than the line's; when line is null, it closes the deepest open section
    /// of all. A closed section may add a "Sous-total HT" row and blank rows to InvoiceLines, then
    /// is removed from lineEndInfos. With a line, the method recurses so that every section the
    /// line ends is closed, innermost first.
    /// </summary>
    private void ProcessLineEndInfo(List<LineEndInfo>? lineEndInfos, List<InvoiceLineToEdit> invoiceLines, InvoiceLineToEdit? line = null)
    {
        LineEndInfo? cut;
        if (line != null)
        {
            cut = lineEndInfos.Where(o => o.LineLevel == line.LineLevel || o.LineLevel > line.LineLevel).OrderByDescending(o => o.LineLevel).FirstOrDefault();
        }
        else
        {
            cut = lineEndInfos.OrderByDescending(o => o.LineLevel).FirstOrDefault();
        }
        if (cut != null)
        {

            if (cut.HasSubTotal)
            {
                //on retrouve la derniere ligne d'article HT
                int index = line != null ? invoiceLines.IndexOf(line) : invoiceLines.Count;
                var lineSource = invoiceLines.Take(index).OrderByDescending(o => o.LineIndex).Where(o => o.LineLevel == cut.LineLevel).FirstOrDefault();
                if (lineSource != null)
                {
                    int start = invoiceLines.IndexOf(lineSource);
                    var linesForSubtotal = invoiceLines.Skip(start).Take(index - start).ToList();
                    // The sum covers every line from the section start up to, but not including,
                    // the closing line, and Sum skips null totals. Example: a level 1 title with
                    // no total, two level 2 lines at 100 and 50, then a level 1 line. That last
                    // line closes the section, and the row reads "Sous-total HT <title>" with 150.
                    var subTotal = linesForSubtotal.Where(o=>linesForSubtotal.IndexOf(o)==0 || o.TotalHT != null).Sum(o => o.TotalHT);

                    this.InvoiceLines?.Add(new InvoiceLineToPrint
                    {
                        Designation = "Sous-total HT " + cut.Designation,
                        TotalHT = subTotal,
                        IsSubTotal = true,
                        IsIncludedInTotal = true
                    });
                }
            }

            //gestion des retour a la ligne apres le sous-total (si c'est celui ci qui arrete la liste)
            if (cut.NbLineBreakAfter > 0)
            {
                // Blank rows requested after the opening line are emitted when its section closes,
                // after the subtotal row if there is one.
                for (int i = 0; i < cut.NbLineBreakAfter; i++)
                {
                    this.InvoiceLines?.Add(new InvoiceLineToPrint { IsEmpty = true });
                }
            }

            // Removing the entry before recursing is what ends the recursion: once no entry at or
            // above the line's level remains, cut is null.
            lineEndInfos.Remove(cut);

            if (line != null)
            {
                ProcessLineEndInfo(lineEndInfos, invoiceLines, line);
            }
        }
    }

    /// <summary>
    /// An open section, holding the opening line's level, designation and end-of-section requests.
    /// </summary>
    private class LineEndInfo
    {
        public short? LineLevel { get; set; }
        public string? Designation { get; set; }
        public bool HasSubTotal { get; set; }
        public decimal? SubTotal { get; set; }
        public int? NbLineBreakAfter { get; set; }
    }
}
