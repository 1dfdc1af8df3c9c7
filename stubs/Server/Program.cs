// Stands in for the counting web service the app talks to: the routes the client calls under
// /api/{dossier}/..., answered from the in-memory ServerData seeded from seed.json.
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
using System.Text.Json;
using Microsoft.AspNetCore.Http.Features;
using Stubs.Server;

// Runs a small ASP.NET Core web server that answers the client's /api/{dossier}/... routes from
// one shared ServerData store, which Create loads from the seed file and registers as a singleton
// before Map attaches the routes. Create also sets the listening address when none is configured
// and keeps JSON property and dictionary-key names exactly as declared. Every route in the
// /api/{dossier} group first passes CheckVersion, which answers 426 when the X-App-Version header
// is missing, unreadable or below the store's minimum. The image route is mapped outside that
// group, so it skips the version check. Handlers lock the store while they read or change it,
// because requests can run at the same time.
StubServer.Create(args).Run();

namespace Stubs.Server
{
    public static class StubServer
    {
        public const string VersionHeader = "X-App-Version";

        // A 16×16 grey PNG, the image of every article that has one.
        static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAAAAAA6mKC9AAAAD0lEQVR42mM4gQYYRrYAAEdGyAEmphyqAAAAAElFTkSuQmCC");

        /// <summary>
        /// Builds the server with a fresh store from the seed file (default: seed.json beside the
        /// assembly). Without --urls it listens on http://127.0.0.1:5080.
        /// </summary>
        public static WebApplication Create(string[] args, string? seedPath = null)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o =>
            {
                o.SerializerOptions.PropertyNamingPolicy = null;
                o.SerializerOptions.DictionaryKeyPolicy = null;
            });
            builder.Services.AddSingleton(ServerData.Load(seedPath));
            var app = builder.Build();
            Map(app, app.Services.GetRequiredService<ServerData>());
            return app;
        }

        static void Map(WebApplication app, ServerData d)
        {
            // Images are loaded by the app's Image control, without the client's headers.
            app.MapGet("/api/{dossier}/articles/{key}/image/{w}/{h}", (HttpContext ctx, string key) =>
            {
                lock (d)
                {
                    var a = ArticleByKey(ctx, d, key);
                    return a is { HasImage: true } ? Results.Bytes(Png, "image/png") : Results.NotFound();
                }
            });

            var api = app.MapGroup("/api/{dossier}");
            api.AddEndpointFilter(async (ctx, next) => CheckVersion(ctx.HttpContext, d) ?? await next(ctx));

            api.MapGet("/invent/appversionmin", () => Results.Json(d.MinAppVersion));

            // bad credentials: 200 with null
            api.MapPost("/authenticate", async (HttpRequest req) =>
            {
                var body = await Body<SignIn>(req);
                lock (d)
                {
                    var u = d.Users.FirstOrDefault(u => string.Equals(u.UserName, body?.UserName, StringComparison.OrdinalIgnoreCase) && u.Password == body?.Password);
                    if (u == null) return Results.Text("null", "application/json");
                    return Results.Json(new
                    {
                        u.UserId, u.UserName, u.UserLang, u.IsAdmin, u.CanCreateLabel,
                        UserAccesses = new { u.CanCreateLabel },
                        MessagesConfig = new { LockPrp = "" },
                        DLCValidation = new { ValidateInPRP = false, ValidateInCO = false },
                    });
                }
            });

            api.MapGet("/galrevik/dossier", () => { lock (d) return Results.Json(d.Dossier); });

            api.MapGet("/invent/groups/last", () =>
            {
                lock (d)
                {
                    var g = d.CurrentGroup;
                    return Results.Json(new { g.Id, g.StartDate, g.EndDate, IsNew = !d.Counts.Any(c => c.GroupId == g.Id), Status = d.StatusOf(g) });
                }
            });

            api.MapPost("/invent/groups", () =>
            {
                lock (d)
                {
                    var start = ServerData.Now();
                    d.Groups.Add(new InvGroup { Id = d.CurrentGroup.Id + 1, StartDate = start, EndDate = start.AddDays(d.GroupDays) });
                    return Ok();
                }
            });

            api.MapGet("/invent/stocks-casiers", (HttpRequest req) =>
            {
                lock (d)
                {
                    var withClosed = Bool(req, "with_closed");
                    var g = d.CurrentGroup.Id;
                    return Results.Json(d.Locations()
                        .Select(x => (x.Stock, x.Casier, Closed: d.CasierAt(x.Stock, x.Casier)?.InvGroupIdClo == g))
                        .Where(x => withClosed || !x.Closed)
                        .Select(x =>
                        {
                            var s = d.Stats(l => l.At(x.Stock, x.Casier));
                            return new { CodeStock = x.Stock, CodeCasier = x.Casier, IsClosed = x.Closed, ArtLotsDispo = s.Dispo, ArtLotsOnInv = s.OnInv, ArtLotsToCount = s.ToCount };
                        }));
                }
            });

            api.MapGet("/invent/stats", () =>
            {
                lock (d)
                {
                    var s = d.Stats(_ => true);
                    return Results.Json(new { IdePos = 1, ArtLotsDispo = s.Dispo, ArtLotsOnInv = s.OnInv, ArtLotsToCount = s.ToCount });
                }
            });

            // 404 (no body) when the location is unknown
            api.MapGet("/invent/stocks-casiers/{code}/stats", (HttpContext ctx) =>
            {
                var (stock, casier) = CodeSegment(ctx);
                lock (d)
                {
                    if (!d.IsKnown(stock, casier)) return Results.NotFound();
                    var c = d.CasierAt(stock, casier);
                    var s = d.Stats(l => l.At(stock, casier));
                    return Results.Json(new
                    {
                        IdStock = d.StockId(stock), IdCasier = c is { Hidden: false } ? c.Id : Guid.Empty,
                        CodeStock = stock, CodeCasier = casier, InvGroupIdClo = c?.InvGroupIdClo, IsClosed = c?.InvGroupIdClo == d.CurrentGroup.Id,
                        ArtLotsDispo = s.Dispo, ArtLotsOnInv = s.OnInv, ArtLotsToCount = s.ToCount,
                    });
                }
            });

            // lots expected or counted at the location
            api.MapGet("/invent/stocks-casiers/{code}/content", (HttpContext ctx) =>
            {
                var (stock, casier) = CodeSegment(ctx);
                lock (d)
                {
                    var lines = d.Expected(l => l.At(stock, casier)).ToList();
                    var counted = d.Counted(l => l.At(stock, casier)).ToList();
                    var lots = d.Order(lines.Cast<LotAt>().Concat(counted).DistinctBy(l => l.Key));
                    return Results.Json(lots.Select(l =>
                    {
                        var a = d.Article(l.IdArticle) ?? new Article();
                        var line = d.StockLines.FirstOrDefault(s => s.Key == l.Key);
                        return new
                        {
                            l.IdArticle, a.GererDLC, a.RefArticle, a.RefArtFou, a.RefArtFab, a.Libelle,
                            l.CodeVentil1, l.CodeVentil2, l.CodeVentil3, l.NumSerie, l.NumLot,
                            QuStock = line?.QuStock ?? 0, QuPrep = line?.QuPrep ?? 0, QuPret = line?.QuPret ?? 0,
                            l.CodeStock, l.CodeCasier, QuCas = line?.QuCas ?? 0,
                            IsOnInv = counted.Any(c => c.Key == l.Key),
                        };
                    }).ToList());
                }
            });

            // always 200 for a known article
            api.MapGet("/invent/articles/{id:guid}/info-stock", (Guid id, HttpRequest req) =>
            {
                lock (d)
                {
                    if (d.Article(id) == null) return NoArticle();
                    return Results.Json(InventLot(d, QueryLot(req, id)));
                }
            });

            api.MapGet("/invent/articles/not-in-inv", (HttpRequest req) =>
            {
                var stock = ServerData.NormalizeCode(Query(req, "codestock"));
                var casier = ServerData.NormalizeCode(Query(req, "codecasier"));
                var take = int.TryParse(Query(req, "take"), out var t) ? t : int.MaxValue;
                lock (d)
                {
                    var toCount = d.ToCount(stock, casier);
                    return Results.Json(new { ToCloseCount = toCount.Count, ArtLotStocks = toCount.Take(take).Select(l => InventLot(d, l)).ToList() });
                }
            });

            // a count, replacing or adding to the one of the current group
            api.MapPost("/invent", async (HttpRequest req) =>
            {
                var dto = await Body<CreateInvent>(req);
                if (dto == null) return Err(400, 400, "Invalid count");
                dto.Normalize();
                lock (d)
                {
                    if (d.Article(dto.IdArticle) == null) return NoArticle();
                    var g = d.CurrentGroup.Id;
                    var count = d.Counts.FirstOrDefault(c => c.GroupId == g && c.Key == dto.Key);
                    if (count == null)
                    {
                        count = new InvCount
                        {
                            GroupId = g, IdArticle = dto.IdArticle, CodeVentil1 = dto.CodeVentil1, CodeVentil2 = dto.CodeVentil2, CodeVentil3 = dto.CodeVentil3,
                            NumSerie = dto.NumSerie, NumLot = dto.NumLot, CodeStock = dto.CodeStock, CodeCasier = dto.CodeCasier,
                        };
                        d.Counts.Add(count);
                    }
                    count.Qu = dto.SumToInv ? count.Qu + dto.Qu : dto.Qu;
                    count.DateInv = ServerData.Now();
                    return Ok();
                }
            });

            // JSON Patch: replace /StockCasierDef
            api.MapPatch("/articles/{id:guid}", async (Guid id, HttpRequest req) =>
            {
                var ops = await Body<List<PatchOp>>(req);
                if (ops == null || ops.Any(o => !string.Equals(o.Op, "replace", StringComparison.OrdinalIgnoreCase) || !string.Equals(o.Path, "/StockCasierDef", StringComparison.OrdinalIgnoreCase)))
                    return Err(400, 400, "Only replace /StockCasierDef is supported");
                var values = ops.Select(o => o.Value.ValueKind == JsonValueKind.Object ? o.Value.Deserialize<StockCasierValue>(ServerData.ReadOptions) : null).ToList();
                if (values.Any(v => v == null)) return Err(400, 400, "Invalid value");
                lock (d)
                {
                    var a = d.Article(id);
                    if (a == null) return NoArticle();
                    foreach (var v in values)
                    {
                        a.CodeStockDef = ServerData.NormalizeCode(v!.CodeStock);
                        a.CodeCasierDef = ServerData.NormalizeCode(v.CodeCasier);
                    }
                    return Ok();
                }
            });

            // closes a location after counting 0 for every lot still to count
            api.MapPost("/invent/closecasierall", async (HttpRequest req) =>
            {
                var dto = await Body<CloseCasier>(req);
                if (dto == null) return Err(400, 400, "Invalid location");
                var (stock, casier) = (ServerData.NormalizeCode(dto.CodeStock), ServerData.NormalizeCode(dto.CodeCasier));
                lock (d)
                {
                    var g = d.CurrentGroup.Id;
                    foreach (var l in d.ToCount(stock, casier))
                        d.Counts.Add(new InvCount
                        {
                            GroupId = g, IdArticle = l.IdArticle, CodeVentil1 = l.CodeVentil1, CodeVentil2 = l.CodeVentil2, CodeVentil3 = l.CodeVentil3,
                            NumSerie = l.NumSerie, NumLot = l.NumLot, CodeStock = stock, CodeCasier = casier, Qu = 0, DateInv = ServerData.Now(),
                        });
                    d.SetClosed(stock, casier, g);
                    return Ok();
                }
            });

            // close or reopen a location
            api.MapPatch("/invent/casiers/InvGroupIdClo", async (HttpRequest req) =>
            {
                var dto = await Body<CloseCasier>(req);
                if (dto == null) return Err(400, 400, "Invalid location");
                lock (d)
                {
                    d.SetClosed(ServerData.NormalizeCode(dto.CodeStock), ServerData.NormalizeCode(dto.CodeCasier), dto.ToClose ? d.CurrentGroup.Id : null);
                    return Ok();
                }
            });

            api.MapGet("/casiers", () =>
            {
                lock (d)
                    return Results.Json(d.Casiers.Where(c => !c.Hidden).OrderBy(c => c.CodeStock).ThenBy(c => c.CodeCasier)
                        .Select(c => new { c.Id, c.IdStock, c.CodeStock, c.CodeCasier, c.Libelle, c.Disabled }).ToList());
            });

            // 404 (no body) when no casier has that barcode
            api.MapGet("/casiers/{cb}", (HttpContext ctx) =>
            {
                var cb = Segment(ctx, "codebar=");
                lock (d)
                {
                    var c = d.Casiers.FirstOrDefault(c => !c.Hidden && c.CodeBar != "" && c.CodeBar == cb);
                    if (c == null) return Results.NotFound();
                    return Results.Json(new { c.Id, c.IdStock, c.CodeStock, c.CodeCasier, c.Libelle, c.CodeBar, c.Glyphs, c.InvGroupIdClo, c.Disabled, c.DateCreation, c.DateMaj });
                }
            });

            // search by text tokens or by article barcode, ordered by reference, paged
            api.MapGet("/articles", (HttpRequest req) =>
            {
                var search = Query(req, "search").Trim();
                var skip = int.TryParse(Query(req, "skip"), out var s) ? s : 0;
                var take = int.TryParse(Query(req, "take"), out var t) ? t : int.MaxValue;
                var tokens = search.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                lock (d)
                {
                    var found = d.Articles.Where(a => Bool(req, "isbarcode")
                            ? a.Cles.Any(k => k.Cle == search)
                            : tokens.All(tk => new[] { a.RefArticle, a.RefArtFou, a.RefArtFab, a.Libelle }.Any(f => f.Contains(tk, StringComparison.OrdinalIgnoreCase))))
                        .Where(a => Bool(req, "withDisabled") || !a.Disabled)
                        .Where(a => !Bool(req, "onlyStockAware") || a.StockAware)
                        .OrderBy(a => a.RefArticle, StringComparer.OrdinalIgnoreCase)
                        .Skip(skip).Take(take);
                    return Results.Json(found.Select(a => ListItem(d, a)).ToList());
                }
            });

            // 404 (no body) when unknown
            api.MapGet("/articles/{key}/info", (HttpContext ctx, string key) =>
            {
                lock (d)
                {
                    var a = ArticleByKey(ctx, d, key);
                    if (a == null) return Results.NotFound();
                    var (qs, qc) = Totals(d, a);
                    return Results.Json(new
                    {
                        a.Id, a.IdePos, a.IdGroupeVentil, a.NumSerieRequis, a.NumLotRequis, a.GererDLC, a.PublierSurCow, a.HasImage, a.Statut,
                        a.PrixVente1, a.Disabled, a.QuMin, a.QuMax, QuStock = qs, QuCas = qc, a.ValiditeMinDLC,
                        a.RefArticle, a.RefArtFou, a.RefArtFab, a.Libelle, a.Unite, a.CodeStockDef, a.CodeCasierDef,
                    });
                }
            });

            // an article barcode or one of its lot barcodes
            api.MapGet("/articles/{key}/hascodebar/{cb}", (HttpContext ctx, string key) =>
            {
                var cb = Uri.UnescapeDataString(RawPath(ctx).Last());
                lock (d)
                {
                    var a = ArticleByKey(ctx, d, key);
                    if (a == null) return NoArticle();
                    return Results.Json(a.Cles.Any(k => k.Cle == cb) || d.LotBarcodes.Any(l => l.IdArticle == a.Id && l.CodeBar == cb));
                }
            });

            // 404 (no body) when the article has no ventilation group
            api.MapGet("/articles/{id:guid}/groupeventil", (Guid id) =>
            {
                lock (d)
                {
                    var g = d.GroupesVentil.FirstOrDefault(g => g.Id == d.Article(id)?.IdGroupeVentil);
                    return g == null ? Results.NotFound() : Results.Json(Groupe(d, g, true));
                }
            });

            // elements allowed for the article
            api.MapGet("/articles/{id:guid}/ventils1", (Guid id) => Ventils(d, id, 1, null));
            api.MapGet("/articles/{id:guid}/ventils1/{idElement1:guid}/ventils2", (Guid id, Guid idElement1) => Ventils(d, id, 2, idElement1));
            api.MapGet("/articles/{id:guid}/ventils3", (Guid id) => Ventils(d, id, 3, null));

            api.MapGet("/ventilations/groupes", () =>
            {
                lock (d)
                    return Results.Json(d.GroupesVentil.Select(g => new
                    {
                        g.Id, g.Libelle,
                        LibNature1 = Nature(d, g.IdNature1)?.Libelle ?? "", LibNature2 = Nature(d, g.IdNature2)?.Libelle ?? "", LibNature3 = Nature(d, g.IdNature3)?.Libelle ?? "",
                    }).ToList());
            });

            api.MapGet("/ventilations/groupes/{id:guid}", (Guid id, HttpRequest req) =>
            {
                lock (d)
                {
                    var g = d.GroupesVentil.FirstOrDefault(g => g.Id == id);
                    return g == null ? Err(404, 404, "Unknown ventilation group") : Results.Json(Groupe(d, g, Bool(req, "deep")));
                }
            });

            api.MapGet("/ventilations/natures/{id:guid}/elements", (Guid id) =>
            {
                lock (d)
                {
                    var n = Nature(d, id);
                    return n == null ? Err(404, 404, "Unknown ventilation nature") : Results.Json(n.Elements);
                }
            });

            // per location, the article's stock matching ventilation and serial/lot ("-i" = any)
            api.MapGet("/articles/{id:guid}/stocks-casiers-qu", (Guid id, HttpRequest req) =>
            {
                lock (d)
                {
                    var a = d.Article(id);
                    if (a == null) return NoArticle();
                    var lines = d.StockLines.Where(l => l.IdArticle == id && VentilMatch(req, l)
                        && Match(Query(req, "numSerie"), l.NumSerie, false) && Match(Query(req, "numLot"), l.NumLot, false));
                    return Results.Json(lines.GroupBy(l => (l.CodeStock, l.CodeCasier)).OrderBy(x => x.Key.CodeStock).ThenBy(x => x.Key.CodeCasier)
                        .Select(x => new
                        {
                            x.Key.CodeStock, x.Key.CodeCasier, IsDefault = x.Key.CodeStock == a.CodeStockDef && x.Key.CodeCasier == a.CodeCasierDef,
                            QuStock = x.Sum(l => l.QuStock), QuPrep = x.Sum(l => l.QuPrep), QuPret = x.Sum(l => l.QuPret), QuCas = x.Sum(l => l.QuCas),
                        })
                        .Where(x => Bool(req, "withNegatives") || x.QuStock > 0).ToList());
                }
            });

            // per serial/lot, the article's stock matching ventilation and location ("-i" = any)
            api.MapGet("/articles/{id:guid}/serials-lots-qu", (Guid id, HttpRequest req) =>
            {
                lock (d)
                {
                    var a = d.Article(id);
                    if (a == null) return NoArticle();
                    var lines = d.StockLines.Where(l => l.IdArticle == id && VentilMatch(req, l)
                        && Match(Query(req, "codeStock"), l.CodeStock, true) && Match(Query(req, "codeCasier"), l.CodeCasier, true));
                    return Results.Json(lines.GroupBy(l => (l.NumSerie, l.NumLot)).OrderBy(x => x.Key.NumSerie, StringComparer.Ordinal).ThenBy(x => x.Key.NumLot, StringComparer.Ordinal)
                        .Select(x => new
                        {
                            x.Key.NumSerie, x.Key.NumLot, a.GererDLC,
                            QuStock = x.Sum(l => l.QuStock), QuPrep = x.Sum(l => l.QuPrep), QuPret = x.Sum(l => l.QuPret), QuCas = x.Sum(l => l.QuCas),
                        })
                        .Where(x => Bool(req, "withNegatives") || x.QuStock > 0).ToList());
                }
            });

            // lot barcodes only; 404 (no body) otherwise
            api.MapGet("/articles/lots/{cb}", (HttpContext ctx) =>
            {
                var cb = Segment(ctx, "codebar=");
                lock (d)
                {
                    var l = d.LotBarcodes.FirstOrDefault(l => l.CodeBar == cb);
                    return l == null ? Results.NotFound() : Results.Json(ArtLot(d, l));
                }
            });

            api.MapGet("/articles/{id:guid}/info-stock", (Guid id, HttpRequest req) =>
            {
                lock (d)
                {
                    if (d.Article(id) == null) return NoArticle();
                    var l = QueryLot(req, id);
                    var line = d.StockLines.FirstOrDefault(s => s.Key == l.Key);
                    return Results.Json(new
                    {
                        l.IdArticle, RefArticle = d.Article(id)!.RefArticle, l.CodeVentil1, l.CodeVentil2, l.CodeVentil3, l.NumSerie, l.NumLot, l.CodeStock, l.CodeCasier,
                        QuStock = line?.QuStock ?? 0, QuPrep = line?.QuPrep ?? 0, QuPret = line?.QuPret ?? 0, QuCas = line?.QuCas ?? 0,
                    });
                }
            });

            // a new article, with its barcode (article or lot)
            api.MapPost("/articles", async (HttpRequest req) =>
            {
                var dto = await Body<ArticleCreate>(req);
                if (dto == null) return Err(400, 400, "Invalid article");
                lock (d)
                {
                    var n = d.Articles.Count + 1;
                    while (d.ArticleByRef($"ART{n:D4}") != null) n++;
                    var a = new Article
                    {
                        Id = Guid.NewGuid(), RefArticle = $"ART{n:D4}", RefArtFou = dto.RefArtFou ?? "", RefArtFab = dto.RefArtFab ?? "",
                        Libelle = dto.Libelle ?? "", IdGroupeVentil = dto.IdGroupeVentil,
                    };
                    d.Articles.Add(a);
                    if (!string.IsNullOrEmpty(dto.CodeBar))
                    {
                        if (dto.IsCodeBarLot) AddLotBarcode(d, a.Id, dto, dto.CodeBar);
                        else a.Cles.Add(new ArtCle { Id = Guid.NewGuid(), Cle = dto.CodeBar });
                    }
                    return Results.Json(ListItem(d, a));
                }
            });

            // a lot barcode
            api.MapPost("/articles/{id:guid}/lots", async (Guid id, HttpRequest req) =>
            {
                var dto = await Body<ArticleCreate>(req);
                if (string.IsNullOrEmpty(dto?.CodeBar)) return Err(400, 400, "Missing barcode");
                lock (d)
                {
                    if (d.Article(id) == null) return NoArticle();
                    return Results.Json(ArtLot(d, AddLotBarcode(d, id, dto, dto.CodeBar)));
                }
            });

            // an article barcode
            api.MapPost("/articles/{id:guid}/cles", async (Guid id, HttpRequest req) =>
            {
                var dto = await Body<ArticleCreate>(req);
                if (string.IsNullOrEmpty(dto?.CodeBar)) return Err(400, 400, "Missing barcode");
                lock (d)
                {
                    var a = d.Article(id);
                    if (a == null) return NoArticle();
                    var k = a.Cles.FirstOrDefault(k => k.Cle == dto.CodeBar);
                    if (k == null) a.Cles.Add(k = new ArtCle { Id = Guid.NewGuid(), Cle = dto.CodeBar });
                    return Results.Json(new { k.Id, IdArticle = a.Id, k.Cle });
                }
            });

            api.MapPost("/printjobs", async (HttpRequest req) =>
            {
                var dto = await Body<PrintJob>(req);
                if (dto == null) return Err(400, 400, "Invalid print job");
                dto.Date = ServerData.Now();
                lock (d) d.PrintJobs.Add(dto);
                return Ok();
            });
        }

        #region Helpers

        /// <summary>9001 without a readable X-App-Version header, 9000 below the seed's minimum.</summary>
        static IResult? CheckVersion(HttpContext ctx, ServerData d)
        {
            var sent = ctx.Request.Headers[VersionHeader].ToString();
            if (ParseVersion(sent) is not { } v) return Err(426, 9001, $"App version missing or unreadable ({VersionHeader}: '{sent}')");
            string min;
            lock (d) min = d.MinAppVersion;
            if (v < ParseVersion(min)) return Err(426, 9000, $"Version {sent} is too old, minimum {min}");
            return null;
        }

        static Version? ParseVersion(string s)
        {
            if (!Version.TryParse(s.Contains('.') ? s : s + ".0", out var v)) return null;
            return new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
        }

        static IResult Err(int status, int code, string message) => Results.Json(new { Code = code, Message = message }, statusCode: status);
        static IResult NoArticle() => Err(404, 404, "Unknown article");
        /// <summary>For the answers the client discards (read as string or dynamic).</summary>
        static IResult Ok() => Results.Json("OK");

        static async Task<T?> Body<T>(HttpRequest req)
        {
            try { return await JsonSerializer.DeserializeAsync<T>(req.Body, ServerData.ReadOptions); }
            catch (JsonException) { return default; }
        }

        static string Query(HttpRequest req, string name) => req.Query[name].ToString();
        static bool Bool(HttpRequest req, string name) => Query(req, name).ToLowerInvariant() is "true" or "1";
        /// <summary>"-i" ignores the filter; codes compare upper-cased, serial and lot as given.</summary>
        static bool Match(string filter, string value, bool isCode) =>
            filter == "-i" || (isCode ? ServerData.NormalizeCode(filter) == value : filter == value);
        static bool VentilMatch(HttpRequest req, LotAt l) =>
            Match(Query(req, "codeVentil1"), l.CodeVentil1, true) && Match(Query(req, "codeVentil2"), l.CodeVentil2, true) && Match(Query(req, "codeVentil3"), l.CodeVentil3, true);

        /// <summary>The raw (still encoded) path segments: ASP.NET decodes %2B to '+' in Request.Path.</summary>
        static string[] RawPath(HttpContext ctx) =>
            (ctx.Features.Get<IHttpRequestFeature>()?.RawTarget ?? ctx.Request.Path.Value ?? "").Split('?')[0].Split('/');

        static string Segment(HttpContext ctx, string prefix) =>
            Uri.UnescapeDataString(RawPath(ctx).LastOrDefault(s => s.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))?[prefix.Length..] ?? "");

        /// <summary>code={stock}+{casier}, split on the first literal '+' before decoding.</summary>
        static (string Stock, string Casier) CodeSegment(HttpContext ctx)
        {
            var raw = RawPath(ctx).LastOrDefault(s => s.StartsWith("code=", StringComparison.OrdinalIgnoreCase))?[5..] ?? "";
            var i = raw.IndexOf('+');
            return i < 0
                ? (ServerData.NormalizeCode(Uri.UnescapeDataString(raw)), "")
                : (ServerData.NormalizeCode(Uri.UnescapeDataString(raw[..i])), ServerData.NormalizeCode(Uri.UnescapeDataString(raw[(i + 1)..])));
        }

        /// <summary>An article path segment: its id, or ref={refArticle}.</summary>
        static Article? ArticleByKey(HttpContext ctx, ServerData d, string key) =>
            Guid.TryParse(key, out var id) ? d.Article(id)
            : key.StartsWith("ref=", StringComparison.OrdinalIgnoreCase) ? d.ArticleByRef(Segment(ctx, "ref=")) : null;

        static (decimal QuStock, decimal QuCas) Totals(ServerData d, Article a)
        {
            var lines = d.StockLines.Where(l => l.IdArticle == a.Id).ToList();
            return (lines.Sum(l => l.QuStock), lines.Sum(l => l.QuCas));
        }

        /// <summary>An ArticleListItemDto.</summary>
        static object ListItem(ServerData d, Article a)
        {
            var (qs, qc) = Totals(d, a);
            return new { a.Id, a.IdePos, a.RefArticle, a.Libelle, a.IdGroupeVentil, a.NumSerieRequis, a.NumLotRequis, a.GererDLC, a.PublierSurCow, a.PrixVente1, a.Disabled, QuStock = qs, QuCas = qc };
        }

        static LotAt QueryLot(HttpRequest req, Guid id)
        {
            var l = new LotAt
            {
                IdArticle = id, CodeVentil1 = Query(req, "codeventil1"), CodeVentil2 = Query(req, "codeventil2"), CodeVentil3 = Query(req, "codeventil3"),
                NumSerie = Query(req, "numserie"), NumLot = Query(req, "numlot"), CodeStock = Query(req, "codestock"), CodeCasier = Query(req, "codecasier"),
            };
            l.Normalize();
            return l;
        }

        /// <summary>An InventArtLotStock: the stock line's quantities (0 if none) and the current group's count.</summary>
        static object InventLot(ServerData d, LotAt l)
        {
            var line = d.StockLines.FirstOrDefault(s => s.Key == l.Key);
            var count = d.Counted(_ => true).FirstOrDefault(c => c.Key == l.Key);
            return new
            {
                l.IdArticle, RefArticle = d.Article(l.IdArticle)?.RefArticle ?? "", l.CodeVentil1, l.CodeVentil2, l.CodeVentil3, l.NumSerie, l.NumLot, l.CodeStock, l.CodeCasier,
                QuStock = line?.QuStock ?? 0, QuPrep = line?.QuPrep ?? 0, QuPret = line?.QuPret ?? 0, QuCas = line?.QuCas ?? 0,
                IsOnInv = count != null, DateInv = count?.DateInv, QuOnInv = count?.Qu,
            };
        }

        static object ArtLot(ServerData d, LotBarcode l) => new
        {
            l.IdArticle, RefArticle = d.Article(l.IdArticle)?.RefArticle ?? "", l.CodeVentil1, l.CodeVentil2, l.CodeVentil3, l.NumSerie, l.NumLot,
        };

        static LotBarcode AddLotBarcode(ServerData d, Guid id, ArticleCreate dto, string codeBar)
        {
            var l = new LotBarcode
            {
                IdArticle = id, CodeBar = codeBar, CodeVentil1 = dto.CodeVentil1, CodeVentil2 = dto.CodeVentil2, CodeVentil3 = dto.CodeVentil3,
                NumSerie = dto.NumSerie, NumLot = dto.NumLot,
            };
            l.Normalize();
            var same = d.LotBarcodes.FirstOrDefault(x => x.CodeBar == codeBar && x.Key == l.Key);
            if (same != null) return same;
            d.LotBarcodes.Add(l);
            return l;
        }

        static NatureVentil? Nature(ServerData d, Guid? id) => id == null ? null : d.Natures.FirstOrDefault(n => n.Id == id);

        static object Groupe(ServerData d, GroupeVentil g, bool deep)
        {
            object? N(Guid? id) => Nature(d, id) is { } n ? new { n.Id, n.Libelle, Elements = deep ? n.Elements : [] } : null;
            return new { g.Id, g.Libelle, NatureVentil1 = N(g.IdNature1), NatureVentil2 = N(g.IdNature2), NatureVentil3 = N(g.IdNature3) };
        }

        /// <summary>Elements of nature 1, 2 or 3 in the article's allowed combinations (for 2: with element 1).</summary>
        static IResult Ventils(ServerData d, Guid id, int axis, Guid? idElement1)
        {
            lock (d)
            {
                var a = d.Article(id);
                if (a == null) return NoArticle();
                var g = d.GroupesVentil.FirstOrDefault(g => g.Id == a.IdGroupeVentil);
                var nature = Nature(d, axis switch { 1 => g?.IdNature1, 2 => g?.IdNature2, _ => g?.IdNature3 });
                if (nature == null) return Results.Json(Array.Empty<ElementVentil>());
                var combos = a.Ventils.AsEnumerable();
                if (axis == 2)
                {
                    var code1 = Nature(d, g!.IdNature1)?.Elements.FirstOrDefault(e => e.Id == idElement1)?.Code;
                    combos = combos.Where(c => c.Length > 0 && c[0] == code1);
                }
                var codes = combos.Where(c => c.Length >= axis).Select(c => c[axis - 1]).ToHashSet();
                return Results.Json(nature.Elements.Where(e => a.Ventils.Count == 0 || codes.Contains(ServerData.NormalizeCode(e.Code))).ToList());
            }
        }

        #endregion

        #region Request bodies

        record SignIn(string? UserName, string? Password);

        class CreateInvent : LotAt
        {
            public decimal Qu { get; set; }
            public bool SumToInv { get; set; }
        }

        class CloseCasier
        {
            public string? CodeStock { get; set; }
            public string? CodeCasier { get; set; }
            public bool ToClose { get; set; }
        }

        class PatchOp
        {
            public string? Op { get; set; }
            public string? Path { get; set; }
            public JsonElement Value { get; set; }
        }

        class StockCasierValue
        {
            public string? CodeStock { get; set; }
            public string? CodeCasier { get; set; }
        }

        /// <summary>ArticleCreateShort, and the barcode bodies of POST articles/{id}/lots and articles/{id}/cles.</summary>
        class ArticleCreate : LotAt
        {
            public bool IsCodeBarLot { get; set; }
            public Guid? IdGroupeVentil { get; set; }
            public string CodeBar { get; set; } = "";
            public string? RefArtFou { get; set; }
            public string? RefArtFab { get; set; }
            public string? Libelle { get; set; }
        }

        #endregion
    }
}
