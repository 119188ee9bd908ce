// Stand-in for the Vellevex ERP web API server (not part of this repository, and not to be had here).
// A plain in-memory JSON store per entity (the route segment before the action) that answers the routes the
// client calls with the shapes of Vellevex.ERP.Model's base classes: search (Items, TotalItemsCount),
// getforedit (ItemToEdit), save (SavedItemId), delete (IsDeleted), reports (ReportData), the blob-file chunks.
// Sign-in checks the users of users.json; every other route but the security ones wants the bearer token.
// It computes no business rules: the client's code does the work.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace Vellevex.ERP.WebApi.StandIn;

public static class StandInServer
{
    // DownloadState : toute valeur autre que InPreparation (0) dit que le fichier est prêt
    private const int ReadyDownloadState = 1;

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        var store = new Store(JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "users.json"))).AsArray());

        app.MapPost("/webapi/security/authenticate", async (HttpContext context) =>
        {
            var request = await ReadAsync(context);
            var account = store.Users.FirstOrDefault(u => (string)u["UserName"] == (string)request["UserName"]
                                                          && (string)u["Password"] == (string)request["Password"]);
            if (account == null)
                return Results.Text("Identifiant ou mot de passe incorrect", statusCode: StatusCodes.Status401Unauthorized);
            return Results.Json(store.SignIn(account["User"].AsObject(), context), (System.Text.Json.JsonSerializerOptions)null);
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

    private sealed class Store
    {
        private readonly object _lock = new();
        private readonly Dictionary<string, SortedDictionary<int, JsonObject>> _entities = new();
        private readonly Dictionary<string, JsonObject> _accessTokens = new();
        private readonly Dictionary<string, JsonObject> _refreshTokens = new();
        private readonly Dictionary<string, byte[]> _blobs = new();
        private int _nextId = 1;

        public Store(JsonArray users) => Users = users.Select(u => u.AsObject()).ToList();

        public List<JsonObject> Users { get; }
        public Dictionary<int, byte[]> Files { get; } = new();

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
                if (!_entities.TryGetValue(entity, out var items))
                    _entities[entity] = items = new SortedDictionary<int, JsonObject>();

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
                        var item = Find(entity, items, request)?.DeepClone().AsObject();
                        if (item != null && action == "getforduplicate")
                            item["Id"] = null;
                        return new JsonObject { ["ItemToEdit"] = item };
                    case "search":
                    case "searchtoexport":
                        return Search(items.Values, request);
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
                        var appFileId = _nextId++;
                        Files[appFileId] = _blobs[(string)request["BlobFileId"]];
                        return new JsonObject { ["AppFileId"] = appFileId };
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
                    case "checkforupdate":
                        return new JsonObject { ["IsUpToDate"] = true, ["AppName"] = request["AppName"]?.DeepClone(), ["NewAppVersion"] = request["AppVersion"]?.DeepClone() };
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
            _nextId = Math.Max(_nextId, id.Value + 1);
            item["Id"] = id;
            items[id.Value] = item;
            return id.Value;
        }

        private static JsonObject Search(IEnumerable<JsonObject> items, JsonObject request)
        {
            var text = (string)request["TextFilter"];
            var found = items.Where(i => string.IsNullOrWhiteSpace(text)
                                         || i.Any(p => p.Value is JsonValue v && v.TryGetValue<string>(out var s)
                                                                              && s.Contains(text, StringComparison.OrdinalIgnoreCase)))
                             .ToList();
            var pageSize = (int?)request["PageSize"] ?? int.MaxValue;
            var page = Math.Max(1, (int?)request["PageNumber"] ?? 1);
            var pageItems = found.Skip((int)Math.Min(int.MaxValue, (long)(page - 1) * pageSize)).Take(pageSize);
            return new JsonObject { ["Items"] = new JsonArray(pageItems.Select(i => (JsonNode)i.DeepClone()).ToArray()), ["TotalItemsCount"] = found.Count };
        }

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
