// Stand-in for the Vellevex ERP web API server: the plannings, the staff plans, the activity reports and the lookups
// of the cost simulation, built from what the client saved (see StandInServer.cs).
using System.Text.Json.Nodes;

namespace Vellevex.ERP.WebApi.StandIn;

public static partial class StandInServer
{
    private sealed partial class Store
    {
        // Les heures d'un rapport d'activité : des dates à l'enregistrement, des durées depuis minuit (TimeSpan) dans la liste
        private static readonly string[] ReportTimes = { "DepotDepart", "ChantierDebut", "ChantierPause", "ChantierReprise", "ChantierFin", "DepotRetour" };

        // Les dates d'un devis qui le placent dans les plannings
        private static readonly string[] EventDates = { "PreparationDate", "MontageDebut", "MontageFin", "ManifestationDebut", "ManifestationFin", "DemontageDebut", "DemontageFin" };

        // La réponse des routes de planning et de simulation, null pour les autres
        private JsonObject AnswerPlanning(string entity, string action, JsonObject request)
        {
            switch (entity, action)
            {
                case ("quotationreport", "search"):
                    var reports = Search(entity, Items(entity).Values, request);
                    foreach (var report in reports["Items"].AsArray())
                        foreach (var time in ReportTimes)
                            report[time] = DateOf(report[time])?.TimeOfDay.ToString();
                    return reports;
                case ("quotationstaffplan", "save"):
                    return SaveStaffPlans(request["ItemsToSave"].AsArray());
                case ("quotationstaffplan", "search"):
                    var planDate = DateOf(request["PlanDate"]);
                    var filters = request.DeepClone().AsObject();
                    filters.Remove("PlanDate");
                    return Search(entity, Items(entity).Values.Where(p => planDate == null || DateOf(p["PlanDate"])?.Date == planDate.Value.Date), filters);
                case ("evenement", "search"):
                    return Planning(request);
                case ("planarticle", "search"):
                    var articlePlanning = Planning(request);
                    articlePlanning["Nomenclatures"] = new JsonArray(Items("nomenclature").Values.Select(n => (JsonNode)View("nomenclature", n)).ToArray());
                    articlePlanning["Kits"] = new JsonArray(Items("kit").Values.Select(k => (JsonNode)KitToList(k)).ToArray());
                    return articlePlanning;
                case ("planstaff", "search"):
                    var staffPlanning = Planning(request);
                    var profileIds = request["StaffProfileIds"] as JsonArray;
                    var (start, end) = (DateOf(request["DateDebut"])!.Value.Date, DateOf(request["DateFin"])!.Value.Date);
                    staffPlanning["Staffs"] = new JsonArray(Items("staff").Values
                        .Where(s => profileIds is not { Count: > 0 } || profileIds.Any(p => JsonNode.DeepEquals(p, s["StaffProfile"]?["Id"])))
                        .Select(s => (JsonNode)StaffToList(s["Id"])).ToArray());
                    staffPlanning["StaffPlans"] = new JsonArray(Items("quotationstaffplan").Values
                        .Where(p => DateOf(p["PlanDate"])?.Date is { } day && day >= start && day <= end)
                        .Select(p => (JsonNode)View("quotationstaffplan", p)).ToArray());
                    return staffPlanning;
                case ("staffprofilecost", "forsimulation"):
                    return new JsonObject { ["Items"] = Latest(entity, request["CostDate"], "StaffProfileId", request["StaffProfileIds"] as JsonArray) };
                case ("fuelcost", "forsimulation"):
                    return new JsonObject { ["Items"] = Latest(entity, request["CostDate"], "FuelType", request["FuelTypes"] as JsonArray) };
                case ("lunchcost" or "marginrate" or "kilometerrate", "forsimulation"):
                    return new JsonObject { ["Result"] = Latest(entity, request["SimulationDate"], null, null).FirstOrDefault()?.DeepClone() };
                case ("nomenclature", "getarticles"):
                    return new JsonObject { ["Items"] = Stored(entity, request["NomenclatureId"])?["ArticlesInNomenclature"]?.DeepClone() ?? new JsonArray() };
                default:
                    return null;
            }
        }

        // L'élément tel que le client le lit : un personnel avec son profil, une affectation et un rapport avec leur devis et leur personnel
        private JsonObject PlanningView(string entity, JsonObject item)
        {
            switch (entity)
            {
                case "quotationstaffplan" when item != null:
                    item["Quotation"] = QuotationToList(item["QuotationId"]);
                    item["Staff"] = StaffToList(item["StaffId"]);    // StaffId -1 : aucun personnel
                    break;
                case "staff" when item != null:    // un personnel tel que les listes le lisent (StaffToList) : avec l'id et le nom de son profil
                    item["StaffProfileId"] = item["StaffProfile"]?["Id"]?.DeepClone();
                    item["StaffProfileName"] = (Stored("staffprofile", item["StaffProfile"]?["Id"])?["Name"] ?? item["StaffProfile"]?["Name"])?.DeepClone();
                    break;
                case "quotationreport" when item != null:
                    if (QuotationToList(item["Quotation"]?["Id"]) is { } quotation)
                        item["Quotation"] = quotation;
                    if (StaffToList(item["Staff"]?["Id"]) is { } staff)
                        item["Staff"] = staff;
                    break;
            }
            return item;
        }

        // Les affectations d'un jour arrivent une ligne par personnel (StaffId -1 sans personnel), toutes de l'Id de leur plan :
        // elles remplacent les lignes du même devis, du même jour et de la même opération, et reçoivent chacune leur Id
        private JsonObject SaveStaffPlans(JsonArray rows)
        {
            static bool Is(JsonNode row, string operation) => row[operation]?.GetValue<bool>() == true;
            static bool SamePlan(JsonNode a, JsonNode b) => JsonNode.DeepEquals(a["QuotationId"], b["QuotationId"])
                                                            && DateOf(a["PlanDate"])?.Date == DateOf(b["PlanDate"])?.Date
                                                            && new[] { "IsPreparation", "IsMontage", "IsDemontage" }.Any(o => Is(a, o) && Is(b, o));
            var plans = Items("quotationstaffplan");
            foreach (var replaced in plans.Values.Where(p => rows.Any(r => SamePlan(p, r))).ToList())
                plans.Remove((int)replaced["Id"]);
            var savedId = 0;
            foreach (var row in rows.OfType<JsonObject>())
            {
                var plan = row.DeepClone().AsObject();
                plan.Remove("Id");
                savedId = Save(plans, plan);
            }
            return new JsonObject { ["SavedItemId"] = savedId };
        }

        // Un planning : les devis aux états demandés (aucun état coché : tous, comme les plannings s'ouvrent)
        // dont les dates de préparation, montage, manifestation ou démontage croisent la période
        private JsonObject Planning(JsonObject request)
        {
            var (start, end) = (DateOf(request["DateDebut"])!.Value.Date, DateOf(request["DateFin"])!.Value.Date);
            var states = request["States"] as JsonArray;
            var evenements = Items("quotation").Values
                .Where(q => states is not { Count: > 0 } || states.Any(s => JsonNode.DeepEquals(s, q["State"])))
                .Where(q => EventDates.Select(d => DateOf(q[d])?.Date).OfType<DateTime>().ToList() is { Count: > 0 } dates
                            && dates.Min() <= end && dates.Max() >= start)
                .Select(q => (JsonNode)Evenement(q)).ToArray();
            return new JsonObject { ["Items"] = new JsonArray(evenements), ["TotalItemsCount"] = evenements.Length };
        }

        // Un devis du planning (EvenementBaseToList) : ses jours de préparation, montage et démontage, sa livraison et ses lignes
        private JsonObject Evenement(JsonObject quotation)
        {
            JsonArray Days(string from, string to)
            {
                var (first, last) = (DateOf(quotation[from]) ?? DateOf(quotation[to]), DateOf(quotation[to]) ?? DateOf(quotation[from]));
                var count = first == null ? 0 : Math.Max(0, (last!.Value.Date - first.Value.Date).Days) + 1;
                return new JsonArray(Enumerable.Range(0, count).Select(d => (JsonNode)first!.Value.Date.AddDays(d)).ToArray());
            }
            var delivery = quotation["Address_Delivery"];
            return new JsonObject
            {
                ["QuotationId"] = quotation["Id"]?.DeepClone(),
                ["QuotationNumber"] = quotation["QuotationNumber"]?.DeepClone(),
                ["State"] = quotation["State"]?.DeepClone(),
                ["StateDate"] = quotation["StateDate"]?.DeepClone(),
                ["QuotationTotalHT"] = quotation["TotalHT"]?.DeepClone(),
                ["ManifestationTypeId"] = quotation["ManifestationTypeId"]?.DeepClone(),
                ["ManifestationType_Intitule"] = ManifestationType(quotation)?["Intitule"]?.DeepClone(),
                ["ManifestationDebut"] = quotation["ManifestationDebut"]?.DeepClone(),
                ["ManifestationFin"] = quotation["ManifestationFin"]?.DeepClone(),
                ["Preparations"] = Days("PreparationDate", "PreparationDate"),
                ["Montages"] = Days("MontageDebut", "MontageFin"),
                ["Demontages"] = Days("DemontageDebut", "DemontageFin"),
                ["Entete_Delivery"] = quotation["Entete_Delivery"]?.DeepClone(),
                ["AddressId_Delivery"] = delivery?["Id"]?.DeepClone(),
                ["Delivery_ZipCode"] = delivery?["ZipCode"]?.DeepClone(),
                ["Delivery_City"] = delivery?["City"]?.DeepClone(),
                ["CustomerDelivery_Name"] = quotation["Customer_Delivery"]?["Name"]?.DeepClone(),
                ["CustomerDelivery_CustomerCode"] = quotation["Customer_Delivery"]?["CustomerCode"]?.DeepClone(),
                ["Details"] = new JsonArray((quotation["QuotationLines"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()
                    .Where(l => l["ArticleId"] != null || l["NomenclatureId"] != null || l["KitId"] != null)
                    .Select(l => (JsonNode)EvenementDetail(quotation, l)).ToArray())
            };
        }

        // Une ligne de devis au planning (EvenementDetailToList) avec son article, son kit et ses nomenclatures (prévue, de remplacement)
        private JsonObject EvenementDetail(JsonObject quotation, JsonObject line)
        {
            var (kit, article) = (Stored("kit", line["KitId"]), Stored("article", line["ArticleId"]));
            var detail = new JsonObject
            {
                ["QuotationId"] = quotation["Id"]?.DeepClone(),
                ["Quantity"] = line["Quantity"]?.DeepClone(),
                ["KitId"] = line["KitId"]?.DeepClone(),
                ["Kit_Name"] = kit?["Name"]?.DeepClone(),
                ["Kit_Color"] = kit?["Color"]?.DeepClone(),
                ["KitUsagePercent"] = line["KitUsagePercent"]?.DeepClone(),
                ["ArticleId"] = line["ArticleId"]?.DeepClone(),
                ["Article_Name"] = article?["Name"]?.DeepClone()
            };
            if (line["Id"] is { } lineId)    // la ligne du devis, à qui l'affectation d'un kit s'adresse
                detail["Id"] = lineId.DeepClone();
            foreach (var prefix in new[] { "Nomenclature", "AlternateNomenclature" })
            {
                var (id, nomenclature) = (line[prefix + "Id"], Stored("nomenclature", line[prefix + "Id"]));
                var kits = Items("kit").Values.Count(k => id != null && JsonNode.DeepEquals(k["Nomenclature"]?["Id"], id));
                detail[prefix + "Id"] = id?.DeepClone();
                detail[prefix + "_Name"] = nomenclature?["Name"]?.DeepClone();
                detail[prefix + "_Color"] = nomenclature?["Color"]?.DeepClone();
                detail[prefix + "TotalQty"] = kits > 0 ? (JsonNode)kits : null;    // le nombre de kits de la nomenclature
            }
            return detail;
        }

        // Les valeurs en vigueur à la date : la dernière enregistrée dont la date de début la précède ou l'égale,
        // une par valeur de la clé demandée (profil, carburant)
        private JsonArray Latest(string entity, JsonNode date, string key, JsonArray keys)
        {
            var day = DateOf(date)?.Date;
            return new JsonArray(Items(entity).Values
                .Where(i => DateOf(i["StartDate"])?.Date <= day && (key == null || keys == null || keys.Any(k => JsonNode.DeepEquals(k, i[key]))))
                .GroupBy(i => key == null ? "" : i[key]?.ToJsonString())
                .Select(g => (JsonNode)View(entity, g.MaxBy(i => DateOf(i["StartDate"])))).ToArray());
        }

        // Un devis tel que les listes le lisent (QuotationToList) : le devis enregistré avec son type de manifestation et sa livraison
        private JsonObject QuotationToList(JsonNode id)
        {
            if (Stored("quotation", id) is not { } stored)
                return null;
            var quotation = View("quotation", stored);
            quotation.Remove("QuotationLines");
            quotation["ManifestationType"] = ManifestationType(stored);
            quotation["AddressId_Delivery"] = stored["Address_Delivery"]?["Id"]?.DeepClone();
            quotation["Delivery_ZipCode"] = stored["Address_Delivery"]?["ZipCode"]?.DeepClone();
            quotation["Delivery_City"] = stored["Address_Delivery"]?["City"]?.DeepClone();
            return quotation;
        }

        private JsonObject ManifestationType(JsonObject quotation) => quotation["ManifestationTypeId"] is { } typeId
            ? new JsonObject
            {
                ["Id"] = typeId.DeepClone(),
                ["Intitule"] = (Stored("manifestationtype", typeId)?["Intitule"] ?? quotation["ManifestationTypeName"])?.DeepClone()
            }
            : null;

        private JsonObject StaffToList(JsonNode id) => Stored("staff", id) is { } stored ? View("staff", stored) : null;

        // Un kit tel que les listes le lisent (KitToList) : avec sa nomenclature enregistrée
        private JsonObject KitToList(JsonObject stored)
        {
            var kit = View("kit", stored);
            if (Stored("nomenclature", stored["Nomenclature"]?["Id"]) is { } nomenclature)
                kit["Nomenclature"] = View("nomenclature", nomenclature);
            return kit;
        }

        private JsonObject Stored(string entity, JsonNode id)
            => id is JsonValue value && value.TryGetValue<int>(out var key) ? Items(entity).GetValueOrDefault(key) : null;
    }
}
