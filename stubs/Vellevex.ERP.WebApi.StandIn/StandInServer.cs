// Stand-in for the Vellevex ERP web API server (not part of this repository, and not to be had here).
// A plain in-memory JSON store per entity (the route segment before the action) that answers the routes the
// client calls with the shapes of Vellevex.ERP.Model's base classes: search (Items, TotalItemsCount),
// getforedit (ItemToEdit), save (SavedItemId), delete (IsDeleted), reports (ReportData), the blob-file chunks.
// It starts with the accounts of users.json and the settings of seed.json (the server's database holds them), and
// answers the update check from appversion.json. Sign-in checks the stored users; every other route but the security
// ones wants the bearer token. Searches honour the filters of the request; records come back with what they join
// (a customer with its addresses and contacts). The documents (StandInServer.Documents.cs) and the plannings
// (StandInServer.Planning.cs) are built from what the client saved. It computes no business rules of the client.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.WebApi.StandIn;

public static partial class StandInServer
{
    // DownloadState : toute valeur autre que InPreparation (0) dit que le fichier est prêt
    private const int ReadyDownloadState = 1;

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        var store = new Store(AppContext.BaseDirectory);

        app.MapPost("/webapi/security/authenticate", async (HttpContext context) =>
        {
            var request = await ReadAsync(context);
            var account = store.FindAccount((string)request["UserName"], (string)request["Password"]);
            if (account == null)
                return Results.Text("Identifiant ou mot de passe incorrect", statusCode: StatusCodes.Status401Unauthorized);
            return Results.Json(store.SignIn(account, context), (System.Text.Json.JsonSerializerOptions)null);
        });
        app.MapPost("/webapi/security/checkforupdate", async (HttpContext context) =>
        {
            var request = await ReadAsync(context);
            return Results.Json(store.CheckForUpdate(request, $"{context.Request.Scheme}://{context.Request.Host}/webapi/update/"), (System.Text.Json.JsonSerializerOptions)null);
        });
        // Le programme d'installation de la dernière version, déposé dans le dossier updates
        app.MapGet("/webapi/update/{fileName}", (string fileName) =>
        {
            var path = Path.Combine(AppContext.BaseDirectory, "updates", Path.GetFileName(fileName));
            return File.Exists(path) ? Results.File(path, "application/octet-stream", fileName) : Results.NotFound();
        });
        app.MapGet("/webapi/security/refresh-token", (HttpContext context) =>
        {
            var user = store.TakeRefreshToken(context.Request.Cookies["refreshToken"]);
            return user == null ? Results.Unauthorized() : Results.Json(store.SignIn(user, context), (System.Text.Json.JsonSerializerOptions)null);
        });
        app.MapPut("/webapi/security/revoke-token", async (HttpContext context) =>
        {
            store.TakeRefreshToken((string)(await ReadAsync(context))["Token"]);
            return Results.Ok();
        });
        app.MapPost("/webapi/{**route}", async (HttpContext context, string route) =>
        {
            var segments = route.ToLowerInvariant().Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (segments[0] != "security" && !store.IsSignedIn(context.Request.Headers.Authorization.ToString()))
                return Results.Unauthorized();
            var request = await ReadAsync(context);
            if (segments[^1] == "downloadstream")
                return Results.Bytes(store.Files[(int)request["Id"]]);
            // printsettings/save et printsetting/getforedit désignent la même entité
            return Results.Json(store.Answer(segments[^2].TrimEnd('s'), segments[^1], request), (System.Text.Json.JsonSerializerOptions)null);
        });
        return app;
    }

    private static async Task<JsonObject> ReadAsync(HttpContext context)
    {
        using var reader = new StreamReader(context.Request.Body);
        var body = await reader.ReadToEndAsync();
        return string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body) as JsonObject ?? new JsonObject();
    }

    private sealed partial class Store
    {
        private readonly object _lock = new();
        private readonly Dictionary<string, SortedDictionary<int, JsonObject>> _entities = new();
        private readonly Dictionary<string, JsonObject> _accessTokens = new();
        private readonly Dictionary<string, JsonObject> _refreshTokens = new();
        private readonly Dictionary<string, byte[]> _blobs = new();
        private int _nextId = 1;

        private readonly JsonObject _latestVersion;

        public Store(string directory)
        {
            JsonNode Read(string fileName) => JsonNode.Parse(File.ReadAllText(Path.Combine(directory, fileName)));
            foreach (var user in Read("users.json").AsArray())
                Save(Items("user"), user.AsObject());
            foreach (var (entity, items) in Read("seed.json").AsObject())
                foreach (var item in items.AsArray())
                    Save(Items(entity.TrimEnd('s')), item.AsObject());
            _latestVersion = Read("appversion.json").AsObject();
        }

        public Dictionary<int, byte[]> Files { get; } = new();

        private SortedDictionary<int, JsonObject> Items(string entity)
        {
            if (!_entities.TryGetValue(entity, out var items))
                _entities[entity] = items = new SortedDictionary<int, JsonObject>();
            return items;
        }

        public JsonObject FindAccount(string userName, string password)
        {
            lock (_lock)
            {
                var user = Items("user").Values.FirstOrDefault(u => (string)u["UserName"] == userName && u["IsActive"]?.GetValue<bool>() != false
                                                                    && password != null && (string)u["Password"] == password);
                return user == null ? null : new JsonObject
                {
                    ["Id"] = user["Id"]?.DeepClone(), ["StaffId"] = user["StaffId"]?.DeepClone(), ["FirstName"] = user["FirstName"]?.DeepClone(),
                    ["LastName"] = user["LastName"]?.DeepClone(), ["Email"] = user["Email"]?.DeepClone(), ["Rights"] = user["Rights"]?.DeepClone()
                };
            }
        }

        // La version la plus récente du programme (appversion.json) : son programme d'installation est servi sous update/
        public JsonObject CheckForUpdate(JsonObject request, string downloadBaseUri)
        {
            var isUpToDate = (string)request["AppName"] != (string)_latestVersion["AppName"]
                             || (Version.TryParse((string)request["AppVersion"], out var version) && version >= Version.Parse((string)_latestVersion["Version"]));
            return new JsonObject
            {
                ["IsUpToDate"] = isUpToDate,
                ["AppName"] = request["AppName"]?.DeepClone(),
                ["NewAppVersion"] = isUpToDate ? request["AppVersion"]?.DeepClone() : _latestVersion["Version"]?.DeepClone(),
                ["NewAppDownloadUri"] = isUpToDate ? null : downloadBaseUri + (string)_latestVersion["FileName"]
            };
        }

        public JsonObject SignIn(JsonObject user, HttpContext context)
        {
            lock (_lock)
            {
                var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
                var refreshToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
                _accessTokens[token] = user;
                _refreshTokens[refreshToken] = user;
                context.Response.Cookies.Append("refreshToken", refreshToken, new CookieOptions { HttpOnly = true });
                return new JsonObject { ["IsValid"] = true, ["AuthenticatedUser"] = user.DeepClone(), ["Token"] = token, ["RefreshToken"] = refreshToken };
            }
        }

        public JsonObject TakeRefreshToken(string refreshToken)
        {
            lock (_lock)
                return refreshToken != null && _refreshTokens.Remove(refreshToken, out var user) ? user : null;
        }

        public bool IsSignedIn(string authorization)
        {
            lock (_lock)
                return authorization.StartsWith("Bearer ") && _accessTokens.ContainsKey(authorization["Bearer ".Length..]);
        }

        public JsonObject Answer(string entity, string action, JsonObject request)
        {
            lock (_lock)
            {
                var items = Items(entity);
                if ((AnswerPlanning(entity, action, request) ?? AnswerDocument(entity, action, request)) is { } answer)
                    return answer;
                switch (action)
                {
                    case "save":
                        if (request["ItemsToSave"] is JsonArray itemsToSave)
                            return new JsonObject { ["SavedItemId"] = itemsToSave.Select(i => Save(items, i as JsonObject)).LastOrDefault() };
                        if (request["ItemToSave"] is not JsonObject itemToSave)
                            return new JsonObject { ["Errors"] = new JsonArray(new JsonObject { ["Message"] = "Rien à enregistrer" }) };
                        return new JsonObject { ["SavedItemId"] = Save(items, itemToSave) };
                    case "create":
                        return new JsonObject { ["SavedItemId"] = Save(items, request) };
                    case "generate":
                        var savedId = Save(items, request["ItemToSave"] as JsonObject);
                        return new JsonObject { ["SavedItemId"] = savedId, ["ReportData"] = Pdf($"{entity} {savedId}"), ["OriginalReportData"] = Pdf($"{entity} {savedId}") };
                    case "getforedit":
                    case "getforduplicate":
                        var item = View(entity, Find(entity, items, request));
                        if (item != null && action == "getforduplicate")    // la copie d'un devis : un nouveau brouillon, sans numéro ni PDF
                        {
                            (item["Id"], item["QuotationNumber"], item["State"], item["StateDate"], item["OriginalAppFileId"]) = (null, null, (int)QuotationState.Draft, null, null);
                            foreach (var line in item["QuotationLines"]?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                                line["Id"] = null;
                        }
                        return new JsonObject { ["ItemToEdit"] = item };
                    case "search":
                    case "searchtoexport":
                        return Search(entity, items.Values, request);
                    case "delete":
                        return new JsonObject { ["IsDeleted"] = Find(entity, items, request) is { } deleted && items.Remove((int)deleted["Id"]) };
                    case "setstate":
                        if (Find(entity, items, request) is { } stateItem)
                            stateItem["State"] = request["NewState"]?.DeepClone();
                        return new JsonObject();
                    case "getstate":
                        return new JsonObject { ["State"] = Find(entity, items, request)?["State"]?.DeepClone() };
                    case "print":
                    case "printpreview":
                    case "preview":
                        return new JsonObject { ["ReportData"] = Pdf($"{entity} {KeyOf(request, "Id")}") };
                    case "createblobfile":
                        var blobId = Guid.NewGuid().ToString();
                        _blobs[blobId] = Array.Empty<byte>();
                        return new JsonObject { ["BlobFileUpload"] = new JsonObject { ["Id"] = blobId } };
                    case "addblobfilechunk":
                        var chunk = request["Chunk"];
                        var blob = _blobs[(string)chunk["BlobFileId"]];
                        var offset = (long)chunk["Offset"];
                        var data = Convert.FromBase64String((string)chunk["Data"]);
                        var buffer = new byte[Math.Max(blob.Length, offset + data.Length)];
                        blob.CopyTo(buffer, 0);
                        data.CopyTo(buffer, offset);
                        _blobs[(string)chunk["BlobFileId"]] = buffer;
                        return new JsonObject();
                    case "checkblobfilehash":
                        return new JsonObject { ["Hash"] = BitConverter.ToString(MD5.HashData(_blobs[(string)request["BlobFileId"]])) };
                    case "saveuploadedfile":
                        // Le client envoie le document compressé seul dans une archive : le fichier de l'application est ce document
                        var appFileId = _nextId++;
                        using (var archive = new ZipArchive(new MemoryStream(_blobs[(string)request["BlobFileId"]])))
                        using (var document = new MemoryStream())
                        {
                            archive.Entries.Single().Open().CopyTo(document);
                            Files[appFileId] = document.ToArray();
                        }
                        return new JsonObject { ["AppFileId"] = appFileId };
                    case "updatecustomerdefault":
                        var address = items[(int)request["AddressId"]];
                        var isDefault = (bool)request["IsCustomerDefault"];
                        foreach (var other in items.Values.Where(a => isDefault && JsonNode.DeepEquals(a["CustomerId"], address["CustomerId"])))
                            other["IsCustomerDefault"] = false;
                        address["IsCustomerDefault"] = isDefault;
                        return new JsonObject();
                    case "download":
                        var downloadId = Guid.NewGuid().ToString();
                        _blobs[downloadId] = Files[(int)request["Id"]];
                        return new JsonObject { ["BlobToDownload"] = Download(downloadId) };
                    case "getfiletodownloadstate":
                        return new JsonObject { ["BlobFileDownload"] = Download((string)request["TempFileDownloadId"]) };
                    case "getblobfilechunck":
                        var file = _blobs[(string)request["Chunk"]["BlobFileId"]];
                        var start = (int)Math.Min((long)request["Chunk"]["Offset"], file.Length);
                        var length = Math.Min((int)request["Chunk"]["BufferSize"], file.Length - start);
                        return new JsonObject { ["BlobChunk"] = Convert.ToBase64String(file, start, length) };
                    default:
                        return new JsonObject();
                }
            }
        }

        private int Save(SortedDictionary<int, JsonObject> items, JsonObject itemToSave)
        {
            var item = itemToSave?.DeepClone().AsObject() ?? new JsonObject();
            var id = KeyOf(item, "Id");
            if (id is null or <= 0)
                id = _nextId++;
            if (item.Remove("NewPassword", out var newPassword))    // un utilisateur garde son mot de passe tant qu'il n'en reçoit pas d'autre
                item["Password"] = newPassword?.DeepClone() ?? items.GetValueOrDefault(id.Value)?["Password"]?.DeepClone();
            _nextId = Math.Max(_nextId, id.Value + 1);
            item["Id"] = id;
            items[id.Value] = item;
            return id.Value;
        }

        // Les bornes de dates des demandes de recherche et la date (ou la période) des éléments qu'elles bornent
        private static readonly (string From, string To, string ItemStart, string ItemEnd)[] DateFilters =
        {
            ("SendingDate_FilterStart", "SendingDate_FilterEnd", "SendingDate", "SendingDate"),
            ("ValidDate_FilterStart", "ValidDate_FilterEnd", "ValidityDate", "ValidityDate"),
            ("ManifestationDate_FilterStart", "ManifestationDate_FilterEnd", "ManifestationDebut", "ManifestationFin"),
            ("DueDate_FilterStart", "DueDate_FilterEnd", "DueDate", "DueDate"),
            ("DateBegin", "DateEnd", "ReportDate", "ReportDate"),
            ("DateBegin", "DateEnd", "ExportDate", "ExportDate"),
            ("BeginDate", "EndDate", "StartDate", "StartDate"),
            ("StartDate", "EndDate", "MovementDate", "MovementDate"),
            ("StartDate", "EndDate", "StartDate", "EndDate"),
            ("DateRefBegin", "DateRefEnd", "DateRef", "DateRef"),
            ("AvailabilityStartDate", "AvailabilityEndDate", "AvailableFrom", "AvailableTo")
        };

        private static readonly string[] PagingKeys = { "TextFilter", "PageNumber", "PageSize", "SortColumn", "SortDirection", "BeginsWith" };

        private JsonObject Search(string entity, IEnumerable<JsonObject> items, JsonObject request)
        {
            var text = (string)request["TextFilter"];
            var found = items.Where(i => string.IsNullOrWhiteSpace(text)
                                         || i.Any(p => p.Value is JsonValue v && v.TryGetValue<string>(out var s)
                                                                              && s.Contains(text, StringComparison.OrdinalIgnoreCase)));
            foreach (var (from, to, itemStart, itemEnd) in DateFilters)
            {
                var (start, end) = (DateOf(request[from]), DateOf(request[to]));
                if (start != null || end != null)
                    found = found.Where(i => !i.ContainsKey(itemStart) || IsInPeriod(i, itemStart, itemEnd, start, end));
            }
            var consumed = DateFilters.SelectMany(f => new[] { f.From, f.To }).Concat(PagingKeys).ToHashSet();
            foreach (var (key, value) in request.Where(p => p.Value != null && !consumed.Contains(p.Key)))
                found = value is JsonArray list ? FilterByList(entity, found, key, list) : FilterByValue(entity, found, key, value);
            // Règlements : les automatiques ne sont montrés qu'à la demande
            if (request["ShowAutomatic"]?.GetValue<bool>() == false)
                found = found.Where(i => i["IsAutomatic"]?.GetValue<bool>() != true);
            if (request["BeginsWith"] is JsonArray { Count: > 0 } letters)
                found = found.Where(i => (string)(i["Name"] ?? i["LastName"]) is { } name
                                         && letters.Any(l => name.StartsWith((string)l, StringComparison.OrdinalIgnoreCase)));
            if ((string)request["SortColumn"] is { } column)
            {
                double? Number(JsonObject i) => i[column] is JsonValue v && v.TryGetValue<double>(out var n) ? n : null;
                string Text(JsonObject i) => i[column] is JsonValue v && v.TryGetValue<string>(out var t) ? t : null;
                found = (string)request["SortDirection"] == "DESC"
                    ? found.OrderByDescending(Number).ThenByDescending(Text, StringComparer.CurrentCultureIgnoreCase)
                    : found.OrderBy(Number).ThenBy(Text, StringComparer.CurrentCultureIgnoreCase);
            }

            var all = found.ToList();
            var pageSize = (int?)request["PageSize"] ?? int.MaxValue;
            var page = Math.Max(1, (int?)request["PageNumber"] ?? 1);
            var pageItems = all.Skip((int)Math.Min(int.MaxValue, (long)(page - 1) * pageSize)).Take(pageSize);
            return new JsonObject { ["Items"] = new JsonArray(pageItems.Select(i => (JsonNode)View(entity, i)).ToArray()), ["TotalItemsCount"] = all.Count };
        }

        // Une valeur que portent les éléments les garde s'ils ont la même (XxxId de l'entité elle-même : son Id)
        private static IEnumerable<JsonObject> FilterByValue(string entity, IEnumerable<JsonObject> items, string key, JsonNode value)
        {
            var field = key.EndsWith("Id") && IsEntity(entity, key[..^2]) ? "Id" : key;
            return items.Where(i => !i.ContainsKey(field) || JsonNode.DeepEquals(i[field], value));
        }

        // States : l'état de l'élément ; XxxIds : les ids de l'entité elle-même, sinon le champ XxxId de l'élément (ou son objet Xxx)
        private static IEnumerable<JsonObject> FilterByList(string entity, IEnumerable<JsonObject> items, string key, JsonArray list)
        {
            if (list.Count == 0)
                return items;
            if (key == "States")
                return items.Where(i => !i.ContainsKey("State") || list.Any(s => JsonNode.DeepEquals(s, i["State"])));
            if (!key.EndsWith("Ids"))
                return items;
            var singular = Regex.Replace(key[..^3], "(ies|s)(?=[A-Z]|$)", m => m.Value == "ies" ? "y" : "");
            return items.Where(i =>
            {
                var field = i.FirstOrDefault(p => p.Key.EndsWith(singular + "Id")).Key;
                if (field == null && !i.ContainsKey(singular) && !IsEntity(entity, singular))
                    return true;
                var id = field != null ? i[field] : i.ContainsKey(singular) ? i[singular]?["Id"] : i["Id"];
                return list.Any(v => JsonNode.DeepEquals(v, id));
            });
        }

        // Les noms des demandes varient (AdressesIds pour address) : on les compare sans lettres doublées ni e/s finaux
        private static bool IsEntity(string entity, string name)
        {
            static string Normalize(string s) => Regex.Replace(s.ToLowerInvariant(), "(.)\\1", "$1").TrimEnd('e', 's');
            return Normalize(entity) == Normalize(name);
        }

        private static DateTime? DateOf(JsonNode node) => node is JsonValue v && v.TryGetValue<DateTime>(out var d) ? d : null;

        // Une date de l'élément dans la période, ou une période de l'élément (bornes vides : ouvertes) qui la croise
        private static bool IsInPeriod(JsonObject item, string itemStart, string itemEnd, DateTime? start, DateTime? end)
        {
            var (from, to) = (DateOf(item[itemStart]), DateOf(item[itemEnd]));
            if (itemStart == itemEnd && from == null)
                return false;
            return (from ?? DateTime.MinValue).Date <= (end ?? DateTime.MaxValue).Date && (to ?? DateTime.MaxValue).Date >= (start ?? DateTime.MinValue).Date;
        }

        // L'élément tel que le client le lit : un client avec ses adresses et ses contacts, un devis ou une facture avec ses clients, un utilisateur sans son mot de passe
        private JsonObject View(string entity, JsonObject stored)
        {
            var item = PlanningView(entity, stored?.DeepClone().AsObject());
            switch (entity)
            {
                case "customer" when item != null:
                    item["Addresses"] = OfCustomer("addre", item["Id"]);    // address/… : l'entité "addre" (s final ôté)
                    item["Contacts"] = OfCustomer("contact", item["Id"]);
                    break;
                case "quotation" or "invoice" when item != null:
                    foreach (var role in new[] { "Contractor", "Billing" })  // les colonnes client des listes (CustomerId_Contractor, Customer_Billing_Name…)
                        if (item[$"Customer_{role}"] is JsonObject customer)
                        {
                            item[$"CustomerId_{role}"] = customer["Id"]?.DeepClone();
                            foreach (var field in new[] { "Name", "LegalStatus", "CustomerCode" })
                                item[$"Customer_{role}_{field}"] = customer[field]?.DeepClone();
                        }
                    if (entity == "invoice")
                        InvoiceView(item);
                    break;
                case "user" when item != null:
                    item["IsCurrentPasswordFilled"] = item.Remove("Password", out var password) && password != null;
                    break;
            }
            return item;
        }

        private JsonArray OfCustomer(string entity, JsonNode customerId)
            => new(Items(entity).Values.Where(i => JsonNode.DeepEquals(i["CustomerId"], customerId)).Select(i => i.DeepClone()).ToArray());

        private static int? KeyOf(JsonObject request, string name) => request[name] is JsonValue value && value.TryGetValue<int>(out var id) ? id : null;

        // L'élément désigné par Id (ou ItemIdToDelete), sinon par toutes les valeurs de la demande (XxxId, DocumentType…) :
        // la clé qui nomme l'entité elle-même (AppFileId pour customerappfile) est son Id, les autres ses propres champs.
        // Une demande sans rien (réglages uniques) désigne le dernier enregistré, une demande d'Id vide aucun.
        private static JsonObject Find(string entity, SortedDictionary<int, JsonObject> items, JsonObject request)
        {
            var id = KeyOf(request, "Id") ?? KeyOf(request, "ItemIdToDelete");
            if (id != null)
                return items.GetValueOrDefault(id.Value);
            var keys = request.Where(p => p.Key != "Id" && p.Value is JsonValue).ToList();
            if (keys.Count == 0)
                return request.ContainsKey("Id") ? null : items.Values.LastOrDefault();
            return items.Values.LastOrDefault(i => keys.All(k => JsonNode.DeepEquals(
                i[k.Key.EndsWith("Id") && entity.EndsWith(k.Key[..^2], StringComparison.OrdinalIgnoreCase) ? "Id" : k.Key], k.Value)));
        }

        private JsonObject Download(string downloadId) => new()
        {
            ["Id"] = downloadId,
            ["FileSize"] = _blobs[downloadId].Length,
            ["State"] = ReadyDownloadState,
            ["Progress"] = 100
        };

        // Un petit PDF d'une page qui nomme le document
        private static string Pdf(string title)
        {
            var content = $"BT /F1 18 Tf 72 720 Td ({title}) Tj ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {content.Length} >>\nstream\n{content}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(pdf.ToString()));
        }
    }
}
