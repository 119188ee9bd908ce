/*
 * Edit model for a whole quotation: the Contractor, Billing and Delivery customers with their
 * addresses and header texts, state, payment and RIB references, notes, totals, Manifestation,
 * montage and demontage dates, and child lists of lines and files. The date checks compare
 * calendar days only. ManifestationMontageDemontageDates_AreValid combines a montage-start rule
 * with a demontage-end rule; ManifestationDates_AreValid is separate and has to be called on its
 * own. FAKE_Create builds a filled-in instance, and FAKE_CreateLine gets each line's totals from
 * DocumentsCalculs.
 */
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Tools;

namespace Vellevex.ERP.Model.DTO;

public class QuotationToEdit
{
    public int? Id { get; set; }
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
    public int? SellerUserId { get; set; }
    public string? QuotationNumber { get; set; }
    public QuotationState State { get; set; }
    public DateTime? StateDate { get; set; }
    public int? PaymentModeId { get; set; }
    public int? RibId { get; set; }
    public string? CustomerHeader { get; set; }
    public string? PublicNote { get; set; }
    public string? PrivateNote { get; set; }
    public decimal? ArticlesTotalHT { get; set; }
    public decimal? TotalHT { get; set; }
    public decimal? TotalVAT { get; set; }
    public decimal? TotalTTC { get; set; }
    public DateTime? SendingDate { get; set; }
    public DateTime? ValidityDate { get; set; }
    public int? ManifestationTypeId { get; set; }
    public DateTime? ManifestationDebut { get; set; }
    public DateTime? ManifestationFin { get; set; }
    public string? ManifestationTypeName { get; set; }
    public DateTime? MontageDebut { get; set; }
    public DateTime? MontageFin { get; set; }
    public DateTime? DemontageDebut { get; set; }
    public DateTime? DemontageFin { get; set; }
    public DateTime? PreparationDate { get; set; }
    public string? QuotationObject { get; set; }
    public int? OriginalAppFileId { get; set; }
    public string? ProductionComment { get; set; }
    public DateTime? AlertDate { get; set; }
    public bool AlertState { get; set; }
    public List<QuotationLineToEdit>? QuotationLines { get; set; }
    public List<QuotationAppFileToEdit>? QuotationAppFiles { get; set; }
    public List<QuotationSpecificAppFileToEdit>? QuotationSpecificAppFiles { get; set; }

    /// <summary>
    /// True only when ManifestationDebut is set and ManifestationFin is either missing or on the
    /// same day or later. Times of day are ignored, so a Debut at 18:00 and a Fin at 08:00 on the
    /// same day pass. A missing Debut always fails.
    /// </summary>
    public bool ManifestationDates_AreValid()
    {
        if (ManifestationDebut.HasValue &&
            (ManifestationFin is null || ManifestationFin.Value.Date >= ManifestationDebut.Value.Date))
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Passes when MontageDebut is missing or no manifestation date is set. Otherwise MontageDebut
    /// must not fall on a later day than the later of ManifestationDebut and ManifestationFin.
    /// </summary>
    private bool ManifestationMontage_IsValid()
    {
        if (!MontageDebut.HasValue)
            return true;
        
        // Enumerable.Max over nullable values skips nulls and returns null only when both are
        // null. Example: Debut on day 10, Fin on day 12 and MontageDebut on day 13 give a maximum
        // of day 12, so the check fails; MontageDebut on day 12 passes.
        DateTime? maxManifestatioDate = new[] { ManifestationDebut, ManifestationFin }.Max();
        if (!maxManifestatioDate.HasValue)
            return true;

        if (MontageDebut.Value.Date <= maxManifestatioDate.Value.Date)
            return true;

        return false;
    }
    
    /// <summary>
    /// Passes when DemontageFin is missing or none of ManifestationDebut, ManifestationFin and
    /// MontageDebut is set. Otherwise DemontageFin must fall on or after the day of the latest of
    /// those three.
    /// </summary>
    private bool ManifestationDemontage_IsValid()
    {
        if (DemontageFin is null || new[] { ManifestationDebut, ManifestationFin, MontageDebut }.Max() == null)
        {
            return true;
        }

        // The null-forgiving operator holds because the guard above has already returned when this
        // maximum is null. Example: Fin on day 12, MontageDebut on day 8 and DemontageFin on day
        // 11 give a maximum of day 12, so the check fails.
        if (DemontageFin.Value.Date >= new[] { ManifestationDebut, ManifestationFin, MontageDebut }.Max()!.Value.Date) 
            return true;

        return false;
    }
    
    /// <summary>
    /// Both sub-checks must pass. Each one passes by itself when its own start date is missing, so
    /// an instance with no dates at all returns true here.
    /// </summary>
    public bool ManifestationMontageDemontageDates_AreValid()
    {
        return ManifestationMontage_IsValid() && ManifestationDemontage_IsValid();
    }

    /// <summary>
    /// Builds a QuotationToEdit with fixed header texts and number, state Composition, an RTF
    /// public note, SendingDate set to now and ValidityDate one month later, plus seven lines whose
    /// totals are computed as each is created. The customer and address objects are new, empty
    /// instances.
    /// </summary>
    public static QuotationToEdit FAKE_Create()
    {
        // Each constant takes on the meaning of the FAKE_CreateLine parameter it is passed to. The
        // 1.1 line, for instance, passes DEMONTAGE_QTY as the unit price and HOURS_QTY as the
        // discount.
        const int MONTAGE_QTY = 1;
        const int DEMONTAGE_QTY = 9999;
        const int HOURS_QTY = 99;
        const int COMM_ITEMS_QTY = 9;
        const int UNIT_PRICE_HT = 4321;
        // Post-incremented in every call, so the seven lines get LineIndex 0 to 6 in list order.
        short lineIndex = 0;

        // Level-0 lines "1" and "2" carry no quantity, price or rate and have HasSubTotal set. The
        // level-1 lines under them carry values; 1.3 is optional and selected, and 1.4 is optional
        // and not selected.
        return new QuotationToEdit
        {
            RibId = 99,
            Customer_Contractor = new(),
            Address_Contractor = new(),
            Entete_Contractor = $"Nom du client donneur d'ordre{Environment.NewLine}Adresse DO{Environment.NewLine}000000 Ville DO",
            Customer_Billing = new(),
            Address_Billing = new(),
            Entete_Billing = $"Nom du client donneur facturé{Environment.NewLine}Adresse de facturation{Environment.NewLine}000000 Ville FACT",
            Customer_Delivery = new(),
            Address_Delivery = new(),
            Entete_Delivery = $"Nom du client livré{Environment.NewLine}Adresse de la manifestation{Environment.NewLine}000000 Ville Manif",
            QuotationNumber = "AA_0123456789",
            State = QuotationState.Composition,
            PublicNote = "Informations importantes à communiquer au client".CreateRTFStringFromPlainText(),
            QuotationObject = "La présente offre concerne lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua.",
            SendingDate = DateTime.Now,
            ValidityDate = DateTime.Now.AddMonths(1),
            QuotationLines =
            [
                FAKE_CreateLine(lineIndex++, 0, "1", "Ligne 1", null, null, null, null, true, false, false),
                FAKE_CreateLine(lineIndex++, 1, "1.1", "Désignation d'un ensemble de choses", MONTAGE_QTY, DEMONTAGE_QTY, HOURS_QTY, 0.2m, false, false, false),
                FAKE_CreateLine(lineIndex++, 1, "1.2", "Autre point important", HOURS_QTY, 1.99m, 0, 0.2m, false, false, false),
                FAKE_CreateLine(lineIndex++, 1, "1.3", "Autre point en option affichée", MONTAGE_QTY, 11, 0, 0.2m, false, true, true),
                FAKE_CreateLine(lineIndex++, 1, "1.4", "Autre point en option sans prix", COMM_ITEMS_QTY, 0.87m, 0, 0.05m, false, true, false),
                FAKE_CreateLine(lineIndex++, 0, "2", "Ligne 2", null, null, null, null, true, false, false),
                FAKE_CreateLine(lineIndex++, 1, "2.1", "Autre élément important nécessitant sous-total", MONTAGE_QTY, UNIT_PRICE_HT, HOURS_QTY, 0.2m, false, false, false)
            ]
        };
    }

    /// <summary>
    /// Builds one line from positional values. The comment argument is stored as Designation, the
    /// unit price as UnitPriceForced, and the rate inside a new VATRateToList.
    /// </summary>
    private static QuotationLineToEdit FAKE_CreateLine(
        short lineIndex,
        short? lineLevel,
        string lineLevelText,
        string comment,
        decimal? qty,
        decimal? unitPrice,
        decimal? discountHt,
        decimal? vatRate,
        bool hasSubTotal,
        bool isOptional,
        bool isOptionalSelected)
    {
        var line = new QuotationLineToEdit
        {
            LineIndex = lineIndex,
            LineLevel = lineLevel,
            LineLevelText = lineLevelText,
            Designation = comment,
            Quantity = qty,
            UnitPriceForced = unitPrice,
            VATRate = new VATRateToList
            {
                Rate = vatRate
            },
            DiscountValueHT = discountHt,
            HasSubTotal = hasSubTotal,
            IsOptional = isOptional,
            IsOptionalSelected = isOptionalSelected
        };

        // Totals come from DocumentsCalculs, called with a null first argument, the forced unit
        // price, the quantity, the discount and the rate. The result's TotalTVA is stored in
        // TotalVAT. Heading lines pass null for all four numeric inputs.
        var lineCalculs = DocumentsCalculs.GetDocumentLineCalculs(null, line.UnitPriceForced, qty, discountHt, vatRate);
        line.TotalHT = lineCalculs.TotalHT;
        line.TotalVAT = lineCalculs.TotalTVA;
        line.TotalTTC = lineCalculs.TotalTTC;

        return line;
    }
}
