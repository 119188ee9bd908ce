/*
 * Carries what a printed invoice dunning needs: the dunning's settings, texts and sending date
 * copied from an InvoiceDunningToEdit, the invoice being chased, the print settings and a
 * watermark. The full constructor does all of this copying in one step. The parameterless one
 * leaves every member at its default, with WatermarkText empty.
 */
using Vellevex.ERP.Model.Constants;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO;

/// <summary>
/// Classe de transfer d'objet pour l'intégration dans patato de mise en impression de relance facture
/// </summary>
public class InvoiceDunningToPrint
{
    public InvoiceDunningSettingsToList? InvoiceDunningSettings { get; set; }
    public int? InvoiceId { get; set; }
    public string? Text1 { get; set; }
    public string? Text2 { get; set; }
    public DateTime? SendingDate { get; set; }
    public string WatermarkText { get; set; } = string.Empty;

    public InvoiceToPrint? Invoice { get; set; }
    public PrintSettingToPrint? PrintSetting { get; set; }

    public InvoiceDunningToPrint()
    {
            
    }

    public InvoiceDunningToPrint(InvoiceDunningToEdit invoiceDunning, InvoiceToPrint invoice, DocumentPrintType printType, PrintSettingToPrint printSetting)
    {
        PrintSetting = printSetting;

        this.InvoiceDunningSettings = invoiceDunning.InvoiceDunningSettings;
        this.InvoiceId = invoiceDunning.InvoiceId;
        this.Text1 = invoiceDunning.Text1;
        this.Text2 = invoiceDunning.Text2;
        this.SendingDate = invoiceDunning.SendingDate;
        Invoice = invoice;

        // Only a preview print gets the "SPECIMEN" watermark; any other print type gets an empty
        // string.
        this.WatermarkText = printType switch
        {
            DocumentPrintType.Preview => "SPECIMEN",
            _ => string.Empty,
        };
    }
}
