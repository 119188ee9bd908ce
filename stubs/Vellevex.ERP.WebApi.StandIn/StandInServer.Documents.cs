// Stand-in for the Vellevex ERP web API server: the documents (numbers, states and files of what is generated, lines,
// the line items picker, the documents' files, the invoices' payments and dunnings, the accounting exports), from what
// the client saved (see StandInServer.cs). The rules that the Vellevex.ERP.Model library holds are called, not copied.
using System.Text.Json.Nodes;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.WebApi.StandIn;

public static partial class StandInServer
{
    private sealed partial class Store
    {
        // Dernier numéro donné, par type de document et par période de numérotation
        private readonly Dictionary<string, int> _counters = new();

        // La réponse des routes de documents, null pour les autres
        private JsonObject AnswerDocument(string entity, string action, JsonObject request)
        {
            switch (entity, action)
            {
                case ("quotation" or "invoice", "save"):
                    GiveLinesIds(request["ItemToSave"] as JsonObject);
                    return null;
                case ("quotation" or "invoice" or "invoicedunning", "generate"):
                    return Generate(entity, request["ItemToSave"].AsObject());
                case ("quotationline", "setkit"):
                    var line = Items("quotation").Values.SelectMany(q => q["QuotationLines"] as JsonArray ?? new JsonArray())
                                                 .OfType<JsonObject>().First(l => (int?)l["Id"] == (int)request["QuotationLineId"]);
                    foreach (var key in new[] { "AlternateNomenclatureId", "KitId", "KitUsagePercent" })
                        line[key] = request[key]?.DeepClone();
                    return new JsonObject();
                case ("documentlineitem", "search"):
                    JsonArray Rows(string source, Func<JsonObject, DocumentLineItemToList> row)
                        => new(Search(source, Items(source).Values, request)["Items"].AsArray().OfType<JsonObject>()
                                   .Select(i => { var item = row(i); item.Id = (int)i["Id"]; return System.Text.Json.JsonSerializer.SerializeToNode(item); }).ToArray());
                    var rows = Rows("article", a => new DocumentLineItemToList(articleId: (int)a["Id"], lineCode: (string)a["Code"], name: (string)a["Name"], designation: (string)a["Designation"], unity: (string)a["Unity"], unitPrice: (decimal?)a["UnitPrice"]))
                        .Concat(Rows("kit", k => new DocumentLineItemToList(kitId: (int)k["Id"], lineCode: (string)k["Nomenclature"]?["Name"], name: (string)k["Name"], designation: (string)k["Designation"])))
                        .Concat(Rows("nomenclature", n => new DocumentLineItemToList(nomenclatureId: (int)n["Id"], lineCode: (string)n["Name"], name: (string)n["Name"], designation: (string)n["Designation"])));
                    return new JsonObject { ["Items"] = new JsonArray(rows.Select(r => r.DeepClone()).ToArray()) };
                case (_, "generalappfilessearch"):
                    return new JsonObject { ["Items"] = new JsonArray(Items("generalappfile").Values.Select(f => f.DeepClone()).ToArray()) };
                case (_, "articleappfilessearch"):
                    var articlesIds = request["ArticlesIds"]?.AsArray().Select(i => (int)i).ToList() ?? new List<int>();
                    return new JsonObject
                    {
                        ["Items"] = new JsonArray(Items("articleappfile").Values.Where(f => articlesIds.Contains((int?)f["ArticleId"] ?? 0)).Select(f =>
                        {
                            var file = f.DeepClone().AsObject();
                            var article = Items("article").GetValueOrDefault((int)f["ArticleId"]);
                            file["ArticleCode"] = article?["Code"]?.DeepClone();
                            file["ArticleName"] = article?["Name"]?.DeepClone();
                            return (JsonNode)file;
                        }).ToArray())
                    };
                case ("invoicedunning", "getforedit"):
                    return new JsonObject { ["ItemToEdit"] = InvoiceDunning((int)request["InvoiceId"], (int)request["InvoiceDunningSettingsId"]) };
                case ("invoice", "searchtoexport"):
                    return Search(entity, Items(entity).Values.Where(i => i["ExportId"] == null), request);
                case ("export", "create"):
                    return new JsonObject { ["SavedItemId"] = CreateExport(request["InvoiceIds"].AsArray().Select(i => (int)i).ToList()) };
                case ("export", "getdocumentsfiles"):
                    var exportId = (int)request["ExportId"];
                    return new JsonObject
                    {
                        ["Documents"] = new JsonArray(Items("invoice").Values.Where(i => (int?)i["ExportId"] == exportId).Select(i => (JsonNode)new JsonObject
                        {
                            ["Id"] = i["Id"]?.DeepClone(), ["InvoiceId"] = i["Id"]?.DeepClone(), ["ExportId"] = exportId,
                            ["InvoiceNumber"] = i["InvoiceNumber"]?.DeepClone(), ["OriginalAppFileId"] = i["OriginalAppFileId"]?.DeepClone(), ["Extension"] = ".pdf"
                        }).ToArray())
                    };
                default:
                    return null;
            }
        }

        // Les lignes d'un devis ou d'une facture ont leur propre id
        private void GiveLinesIds(JsonObject document)
        {
            foreach (var line in (document?["QuotationLines"] ?? document?["InvoiceLines"])?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                if (KeyOf(line, "Id") is null or <= 0)
                    line["Id"] = _nextId++;
        }

        // Un document généré reçoit son numéro, l'état d'un document envoyé et son PDF comme fichier
        private JsonObject Generate(string entity, JsonObject document)
        {
            GiveLinesIds(document);
            document["SendingDate"] ??= DateTime.Today;
            var number = "";
            if (entity == "quotation")
            {
                document["QuotationNumber"] = number = (string)document["QuotationNumber"] ?? NextNumber(DocumentType.Quotation, DateOf(document["SendingDate"]).Value);
                if ((int)document["State"] == (int)QuotationState.Draft)
                    (document["State"], document["StateDate"]) = ((int)QuotationState.Sent, DateTime.Today);
            }
            else if (entity == "invoice")
            {
                var documentType = (bool?)document["IsCredit"] == true ? DocumentType.Avoir : DocumentType.Invoice;
                document["InvoiceNumber"] = number = (string)document["InvoiceNumber"] ?? NextNumber(documentType, DateOf(document["SendingDate"]).Value);
                if ((int)document["State"] == (int)InvoiceState.Projet)
                    (document["State"], document["StateDate"]) = ((int)InvoiceState.Envoye, DateTime.Today);
            }
            var pdf = Pdf($"{entity} {(number != "" ? number : document["Id"])}");
            var fileId = _nextId++;
            Files[fileId] = Convert.FromBase64String(pdf);
            document[entity == "invoicedunning" ? "AppFileId" : "OriginalAppFileId"] = fileId;
            var savedId = Save(Items(entity), document);
            return new JsonObject
            {
                ["SavedItemId"] = savedId, ["NewQuotationNumber"] = number, ["NewInvoiceNumber"] = number,
                ["ReportData"] = pdf, ["OriginalReportData"] = pdf
            };
        }

        // Le numéro suivant selon la numérotation enregistrée pour ce type de document (son compteur repart à chaque
        // nouvelle période que montre le format), sinon une simple suite par type
        private string NextNumber(DocumentType documentType, DateTime date)
        {
            var numbering = Items("numbering").Values.LastOrDefault(n => (int?)n["DocumentType"] == (int)documentType);
            var format = (string)numbering?["NumberFormat"];
            var mode = (CounterInitialisationMode?)(int?)numbering?["CounterInitialisationMode"];
            var fiscalYearStartMonth = (int?)numbering?["FiscalYearStartMonth"];
            var period = mode == CounterInitialisationMode.Never ? "" : format.Numbering_FormatNumber(0, mode, date, fiscalYearStartMonth);
            var key = $"{documentType}|{period}";
            _counters[key] = _counters.GetValueOrDefault(key) + 1;
            var number = format.Numbering_FormatNumber(_counters[key], mode, date, fiscalYearStartMonth);
            return string.IsNullOrEmpty(number) ? _counters[key].ToString() : number;
        }

        // La facture telle que la liste la lit : ses règlements, ses relances et la relance à appliquer selon les réglages
        private JsonObject InvoiceView(JsonObject invoice)
        {
            var regulations = Items("regulation").Values.Where(r => JsonNode.DeepEquals(r["InvoiceId"], invoice["Id"])).ToList();
            invoice["Regulation_TotalAmount"] = regulations.Sum(r => (decimal?)r["Amount"] ?? 0);
            invoice["Regulation_LastDateRef"] = regulations.Max(r => DateOf(r["DateRef"]));
            var dunnings = Items("invoicedunning").Values.Where(d => JsonNode.DeepEquals(d["InvoiceId"], invoice["Id"])).Select(d => new InvoiceDunningToList
            {
                InvoiceId = (int?)d["InvoiceId"], InvoiceDunningSettingsId = (int?)d["InvoiceDunningSettings"]?["Id"], DunningLevel = (int?)d["InvoiceDunningSettings"]?["Level"],
                Title = (string)d["InvoiceDunningSettings"]?["Title"], AppFileId = (int?)d["AppFileId"], SendingDate = DateOf(d["SendingDate"])
            }).ToList();
            invoice["Dunnings"] = System.Text.Json.JsonSerializer.SerializeToNode(dunnings);
            var toList = new InvoiceToList { State = (InvoiceState)(int)invoice["State"], DueDate = DateOf(invoice["DueDate"]), Dunnings = dunnings };
            var settings = Items("invoicedunningsetting");
            toList.SetDunningState(settings.Values.Select(s => new InvoiceDunningSettingsToEdit
            {
                Id = (int)s["Id"], DunningLevel = (int)s["DunningLevel"], DelayInDays = (int)s["DelayInDays"]
            }).ToList());
            invoice["DunningToApply"] = toList.DunningToApply == null ? null : settings[toList.DunningToApply.Id.Value].DeepClone();
            return invoice;
        }

        // La relance de la facture à ce niveau : celle enregistrée, sinon une nouvelle, du titre et des textes de ses réglages
        private JsonObject InvoiceDunning(int invoiceId, int settingsId)
        {
            var saved = Items("invoicedunning").Values.LastOrDefault(d => (int?)d["InvoiceId"] == invoiceId && (int?)d["InvoiceDunningSettings"]?["Id"] == settingsId);
            if (saved != null)
                return saved.DeepClone().AsObject();
            var settings = Items("invoicedunningsetting").GetValueOrDefault(settingsId);
            return settings == null ? null : new JsonObject
            {
                ["InvoiceId"] = invoiceId,
                ["InvoiceDunningSettings"] = new JsonObject
                {
                    ["Id"] = settingsId, ["Level"] = settings["DunningLevel"]?.DeepClone(), ["Title"] = settings["Title"]?.DeepClone(),
                    ["DelayInDays"] = settings["DelayInDays"]?.DeepClone(), ["Text1"] = settings["Text1"]?.DeepClone(), ["Text2"] = settings["Text2"]?.DeepClone()
                },
                ["Text1"] = settings["Text1"]?.DeepClone(),
                ["Text2"] = settings["Text2"]?.DeepClone()
            };
        }

        // L'export comptable : ses écritures (client au débit, ventes et TVA au crédit ; l'inverse pour un avoir), et ses factures marquées
        private int CreateExport(List<int> invoiceIds)
        {
            var lines = new List<ExportLine>();
            var invoices = invoiceIds.Select(id => Items("invoice").GetValueOrDefault(id)).Where(i => i != null).ToList();
            foreach (var invoice in invoices)
            {
                var (debit, credit) = (bool?)invoice["IsCredit"] == true ? (ExportLine.ExportLineSens.Credit, ExportLine.ExportLineSens.Debit)
                                                                         : (ExportLine.ExportLineSens.Debit, ExportLine.ExportLineSens.Credit);
                var customer = invoice["Customer_Billing"];
                ExportLine Line(string account, decimal? amount, ExportLine.ExportLineSens sens)
                    => new(DateOf(invoice["SendingDate"]), account, (string)customer?["Name"], (string)invoice["InvoiceNumber"], amount, sens,
                           DateOf(invoice["DueDate"]), $"{invoice["InvoiceNumber"]} {customer?["Name"]}");
                var invoiceLines = invoice["InvoiceLines"]?.AsArray().OfType<JsonObject>().ToList() ?? new List<JsonObject>();
                lines.Add(Line((string)customer?["AccountingCode"], (decimal?)invoice["TotalTTC"], debit));
                lines.AddRange(invoiceLines.GroupBy(l => (string)(Items("article").GetValueOrDefault((int?)l["ArticleId"] ?? 0) ?? Items("nomenclature").GetValueOrDefault((int?)l["NomenclatureId"] ?? 0))?["AccountingCode"])
                                           .Select(g => Line(g.Key, g.Sum(l => (decimal?)l["TotalHT"] ?? 0), credit)));
                lines.AddRange(invoiceLines.GroupBy(l => (string)l["VATRate"]?["AccountingCode"]).Select(g => Line(g.Key, g.Sum(l => (decimal?)l["TotalVAT"] ?? 0), credit)));
            }
            var now = DateTime.Now;
            var exportId = Save(Items("export"), new JsonObject
            {
                ["ExportDate"] = now, ["ExportFileName"] = $"Export-{now:yyyyMMdd-HHmmss}", ["ExportContent"] = string.Join(Environment.NewLine, lines)
            });
            invoices.ForEach(i => i["ExportId"] = exportId);
            return exportId;
        }
    }
}
