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
                default:
                    return null;
            }
        }

        // L'élément de planning tel que le client le lit : une affectation et un rapport avec leur devis et leur personnel
        private JsonObject PlanningView(string entity, JsonObject item)
        {
            switch (entity)
            {
                case "quotationstaffplan" when item != null:
                    item["Quotation"] = QuotationToList(item["QuotationId"]);
                    item["Staff"] = StaffToList(item["StaffId"]);    // StaffId -1 : aucun personnel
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

        // Un personnel tel que les listes le lisent (StaffToList) : avec l'id et le nom de son profil
        private JsonObject StaffToList(JsonNode id)
        {
            if (Stored("staff", id) is not { } stored)
                return null;
            var staff = View("staff", stored);
            var profileId = stored["StaffProfile"]?["Id"];
            staff["StaffProfileId"] = profileId?.DeepClone();
            staff["StaffProfileName"] = (Stored("staffprofile", profileId)?["Name"] ?? stored["StaffProfile"]?["Name"])?.DeepClone();
            return staff;
        }

        private JsonObject Stored(string entity, JsonNode id)
            => id is JsonValue value && value.TryGetValue<int>(out var key) ? Items(entity).GetValueOrDefault(key) : null;
    }
}
