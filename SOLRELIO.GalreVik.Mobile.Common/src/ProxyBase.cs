/*
 * Wraps the mobile app's HTTP API. Each network method builds a fresh WebApiClient from the shared
 * HttpClientFactory, the configured endpoint and the JSON resolver, then sends a request to a path
 * under the dossier name and returns the deserialized result. Lookups with a missing key return
 * null or an empty list without any request, and most list calls turn a null response into an
 * empty list. Filters travel as query strings built with QueryBuilder, while ids and encoded
 * references go into the path. The ImageUrl methods only compose absolute URLs and make no call.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using SOLRELIO.GalreVik.Mobile.Common.Dtos;
using SOLRELIO.GalreVik.Mobile.Common.Extensions;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Web;
using SOLRELIO.Sys;
using Mapster;
using MapsterMapper;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System.Text.Json.Serialization.Metadata;

namespace SOLRELIO.GalreVik.Mobile.Common
{
    /// <summary>
    /// Abstract base for the app's IProxy: a derived class passes in its appKey and may override
    /// JsonResolver.
    /// </summary>
    public abstract class ProxyBase : IProxy
    {
        public const string IgnoreParamValue = "-i";

        protected readonly IHttpClientFactory HttpClientFactory;
        protected readonly AppSettings AppSettings;
        protected readonly IMyAppContext AppContext;
        protected readonly IMapper Mapper;
        protected readonly string AppKey;
        protected readonly ILogger Logger;

        protected string EndPointUrl => AppSettings.ApiEndPointUrl ?? string.Empty;
        protected string DossierName => AppSettings.ApiDossierName ?? string.Empty;

        /// <summary>
        /// Virtual so a subclass can supply a resolver that also knows its own DTO types. Every
        /// WebApiClient built here uses this resolver.
        /// </summary>
        protected virtual IJsonTypeInfoResolver JsonResolver => CommonJsonContext.Default;

        /// <summary>
        /// GetRequiredService throws when no IProxy is registered, and the cast throws when the
        /// registered implementation is not a ProxyBase.
        /// </summary>
        public static ProxyBase Instance => (ProxyBase)Ioc.Default.GetRequiredService<IProxy>();

        protected ProxyBase(IHttpClientFactory httpClientFactory, AppSettings appSettings, IMyAppContext appContext, IMapper mapper, string appKey)
        {
            HttpClientFactory = httpClientFactory;
            AppSettings = appSettings;
            AppContext = appContext;
            Mapper = mapper;
            AppKey = appKey;
            // The logger category is the runtime derived type. When no ILoggerFactory is
            // registered it falls back to NullLogger, so Logger is never null.
            Logger = Ioc.Default.GetService<ILoggerFactory>()?.CreateLogger(GetType()) ?? NullLogger.Instance;
        }

        public async Task<SessionInfo> SignInAsync(string userName, string password)
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);
            // Null credentials are sent as empty strings rather than passed on as null.
            return await api.SignInAsync($"{DossierName}/authenticate", userName ?? string.Empty, password ?? string.Empty);
        }

        public async Task<string> CheckAppVersionAsync()
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            // The path includes AppKey, so each app queries its own minimum version.
            return await api.GetAsync<string>($"{DossierName}/{AppKey}/appversionmin", false);
        }

        public async Task<DossierInfo> GetAppDossierAsync()
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            // Unlike CheckAppVersionAsync, the middle segment is the fixed "galrevik", not AppKey.
            return await api.GetAsync<DossierInfo>($"{DossierName}/galrevik/dossier", false);
        }

        public string ImageUrl(string refArticle, bool hasImage, string defaultUrl)
        {
            // Returns defaultUrl when there is no reference or no image. The reference is
            // URL-encoded before it is placed after "ref=" in the path.
            if (string.IsNullOrEmpty(refArticle) || !hasImage) return defaultUrl;

            var encoded = QueryBuilder.UrlEncode(refArticle);
            // Every image URL built here asks for at most 512 by 512 pixels.
            return new Uri(new Uri(EndPointUrl), $"{DossierName}/articles/ref={encoded}/image/max-width=512/max-height=512").AbsoluteUri;
        }

        public string ImageUrl(ArticleInfo article, string defaultUrl)
        {
            // Uses the article's Guid Id rather than its reference, so no encoding step is needed.
            if (article == null || !article.HasImage) return defaultUrl;

            return new Uri(new Uri(EndPointUrl), $"{DossierName}/articles/{article.Id}/image/max-width=512/max-height=512").AbsoluteUri;
        }

        public string ArticleImageUrl(Guid? id, bool hasImage, string defaultUrl)
        {
            if (!id.HasValue || !hasImage) return defaultUrl;

            // HasValue was checked above, so the interpolated id formats as the underlying Guid.
            return new Uri(new Uri(EndPointUrl), $"{DossierName}/articles/{id}/image/max-width=512/max-height=512").AbsoluteUri;
        }

        public async Task<IList<CasierListItemDto>> GetCasiersListAsync()
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            // A null response becomes an empty list, so callers can enumerate the result without a
            // null check.
            return await api.GetAsync<IList<CasierListItemDto>>($"{DossierName}/casiers", false) ?? new List<CasierListItemDto>();
        }

        public async Task<CasierDto?> GetCasierByCbAsync(string codeBar)
        {
            // Blank or whitespace codes return null without sending a request.
            if (string.IsNullOrWhiteSpace(codeBar)) return null;

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            var encodedCode = QueryBuilder.UrlEncode(codeBar);
            return await api.GetAsync<CasierDto>($"{DossierName}/casiers/codebar={encodedCode}", true);
        }

        public async Task<IList<ArticleListItem>> GetArticlesAsync(string search, int skip, int take, bool isBarCode, bool withDisabled, bool onlyStockAware)
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            var query = new QueryBuilder();

            query.Add("search", search);
            query.Add("skip", skip);
            query.Add("take", take);
            query.Add("isbarcode", isBarCode);
            query.Add("withDisabled", withDisabled);
            query.Add("onlyStockAware", onlyStockAware);

            // The query's string form is appended straight after "articles" with no separator.
            var list = await api.GetAsync<IList<ArticleListItemDto>>($"{DossierName}/articles{query}", false) ?? new List<ArticleListItemDto>();

            // Works on a clone so the trim transform stays out of
            // TypeAdapterConfig.GlobalSettings. With it, every string mapped into the destination
            // is trimmed, so "  ABC " becomes "ABC".
            var config = TypeAdapterConfig.GlobalSettings.Clone();
            config.Default.AddDestinationTransform((string x) => x.Trim());

            // The forked config sets PreserveReference, so a source object reached twice maps to a
            // single destination instance.
            return list.Adapt<IList<ArticleListItem>>(config.Fork(cfg => cfg.Default.Settings.PreserveReference = true));
        }

        public async Task<ArticleInfo> GetArticleByIdAsync(Guid? id)
        {
            // Guid.Empty is handled like null, and both return null without a request.
            if (id == null || id == Guid.Empty) return null;

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            return await api.GetAsync<ArticleInfo>($"{DossierName}/articles/{id}/info", true);
        }

        public async Task<ArticleInfo> GetArticleByRefAsync(string refArticle)
        {
            if (string.IsNullOrEmpty(refArticle)) return null;

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);
            var encoded = QueryBuilder.UrlEncode(refArticle);

            return await api.GetAsync<ArticleInfo>($"{DossierName}/articles/ref={encoded}/info", true);
        }

        public async Task<bool> ConfirmCbByRefAsync(string codeBar, string refArticle)
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);
            // Both the reference and the code bar are encoded, each into its own path segment.
            // There is no early return here for empty input.
            return await api.GetAsync<bool>($"{DossierName}/articles/ref={QueryBuilder.UrlEncode(refArticle)}/hascodebar/{QueryBuilder.UrlEncode(codeBar)}", false);
        }

        public async Task<GroupeVentil?> GetGroupeVentilByIdArticleAsync(Guid? idArticle)
        {
            // Only null short-circuits here; Guid.Empty is still sent.
            if (idArticle is null) return null;

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            return await api.GetAsync<GroupeVentil>($"{DossierName}/articles/{idArticle}/groupeventil", true);
        }

        public async Task<IList<ElementVentil>> GetArticleVentils1Async(Guid? idArticle)
        {
            if (idArticle is null) return new List<ElementVentil>();

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            // Ventilation level 1 for the article. GetArticleVentils2Async needs an element chosen
            // from this list.
            return await api.GetAsync<IList<ElementVentil>>($"{DossierName}/articles/{idArticle}/ventils1", false) ?? new List<ElementVentil>();
        }

        public async Task<IList<ElementVentil>> GetArticleVentils2Async(Guid? idArticle, Guid? idElementVentil1)
        {
            if (idArticle is null || idElementVentil1 is null) return new List<ElementVentil>();

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            // The level-2 list depends on both the article and the selected level-1 element. It is
            // empty when either one is missing.
            return await api.GetAsync<IList<ElementVentil>>($"{DossierName}/articles/{idArticle}/ventils1/{idElementVentil1}/ventils2", false) ?? new List<ElementVentil>();
        }

        public async Task<IList<ElementVentil>> GetArticleVentils3Async(Guid? idArticle)
        {
            if (idArticle is null) return new List<ElementVentil>();

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            return await api.GetAsync<IList<ElementVentil>>($"{DossierName}/articles/{idArticle}/ventils3", false) ?? new List<ElementVentil>();
        }

        public async Task<IList<GroupeVentilListItem>> GetGroupesVentilsAsync()
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            return await api.GetAsync<IList<GroupeVentilListItem>>($"{DossierName}/ventilations/groupes", false) ?? new List<GroupeVentilListItem>();
        }

        public async Task<GroupeVentil?> GetGroupeVentilAsync(Guid? id, bool deep = false)
        {
            if (id is null) return null;

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            // A bool interpolates as "True" or "False", so the query reads "?deep=False" when deep
            // is false.
            return await api.GetAsync<GroupeVentil>($"{DossierName}/ventilations/groupes/{id}?deep={deep}", false);
        }

        public async Task<IList<ElementVentil>> GetElementsOfNatureAsync(Guid? idNatureVentil)
        {
            if (idNatureVentil is null) return new List<ElementVentil>();

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            return await api.GetAsync<IList<ElementVentil>>($"{DossierName}/ventilations/natures/{idNatureVentil}/elements", false) ?? new List<ElementVentil>();
        }

        public async Task<IList<StockCasierQu>> GetStockCasierQuListAsync(Guid? idArticle, IVentilation? ventil = null, ISerialLot? serialLot = null, bool withNegatives = false)
        {
            // A null or empty article id gives an empty list without a request.
            if (idArticle is null || idArticle == Guid.Empty) return new List<StockCasierQu>();

            // Given values are normalized first. Missing ones are replaced by the Ignore
            // instances, so the query always carries the ventilation and serial/lot keys.
            ventil = ventil?.Normalize() ?? Models.Ventilation.Ignore;
            serialLot = serialLot?.Normalize() ?? Models.SerialLot.Ignore;

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            var query = new QueryBuilder();

            query.Add("codeVentil1", ventil.CodeVentil1);
            query.Add("codeVentil2", ventil.CodeVentil2);
            query.Add("codeVentil3", ventil.CodeVentil3);
            query.Add("numSerie", serialLot.NumSerie);
            query.Add("numLot", serialLot.NumLot);
            // withNegatives is formatted by QueryBuilder like the other flags.
            query.Add("withNegatives", withNegatives);

            return await api.GetAsync<IList<StockCasierQu>>($"{DossierName}/articles/{idArticle}/stocks-casiers-qu{query}", false) ?? new List<StockCasierQu>();
        }

        public async Task<IList<SerialLotQu>> GetSerialLotQuListAsync(Guid? idArticle, IVentilation ventil, IStockCasier stockCasier, bool withNegatives = false)
        {
            if (idArticle == null || idArticle == Guid.Empty) return new List<SerialLotQu>();

            ventil = ventil?.Normalize() ?? Models.Ventilation.Ignore;
            // Same substitution as in GetStockCasierQuListAsync, with a stock/casier pair standing
            // in for serial/lot as the filter.
            stockCasier = stockCasier?.Normalize() ?? Models.StockCasier.Ignore;

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            var query = new QueryBuilder();

            query.Add("codeventil1", ventil.CodeVentil1);
            query.Add("codeventil2", ventil.CodeVentil2);
            query.Add("codeventil3", ventil.CodeVentil3);
            query.Add("codeStock", stockCasier.CodeStock);
            query.Add("codeCasier", stockCasier.CodeCasier);
            query.Add("withNegatives", withNegatives);

            return await api.GetAsync<IList<SerialLotQu>>($"{DossierName}/articles/{idArticle}/serials-lots-qu{query}", false) ?? new List<SerialLotQu>();
        }

        public async Task<ArtIdRefVentilLot> GetArtLotAsync(string codeBar)
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);
            // No blank check here, unlike GetCasierByCbAsync, so the request is always sent.
            var cb = QueryBuilder.UrlEncode(codeBar);

            return await api.GetAsync<ArtIdRefVentilLot>($"{DossierName}/articles/lots/codebar={cb}", true);
        }

        public async Task<ArtLotStock> GetArticleInfoStockAsync(Guid? idArticle, string codeVentil1, string codeVentil2, string codeVentil3, string numSerie, string numLot, string codeStock, string codeCasier)
        {
            // Only null returns early; Guid.Empty is still sent.
            if (idArticle is null) return null;

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            var query = new QueryBuilder();

            // Ventilation, stock and casier codes go through ToUpperOrEmpty, while serial and lot
            // numbers go through GetValueOrEmpty.
            query.Add("codeventil1", codeVentil1.ToUpperOrEmpty());
            query.Add("codeventil2", codeVentil2.ToUpperOrEmpty());
            query.Add("codeventil3", codeVentil3.ToUpperOrEmpty());
            query.Add("numserie", numSerie.GetValueOrEmpty());
            query.Add("numlot", numLot.GetValueOrEmpty());
            query.Add("codestock", codeStock.ToUpperOrEmpty());
            query.Add("codecasier", codeCasier.ToUpperOrEmpty());

            return await api.GetAsync<ArtLotStock>($"{DossierName}/articles/{idArticle}/info-stock{query}", false);
        }

        public async Task<ArticleListItem> CreateArticleAsync(ArticleCreateShort artCreate)
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            // Posts the short creation model and returns the deserialized response item.
            return await api.PostAsync<ArticleListItem>($"{DossierName}/articles", artCreate);
        }

        public async Task AssociateCodeBar(IArtIdRefVentilLot artLot, string codeBar, bool isCodeBarLot)
        {
            // Normalize is applied to artLot before its fields are copied into the body; its
            // return value is not used.
            IVentilLotExtensions.Normalize(artLot);
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            // The flag picks the endpoint. A lot code bar posts the full ventilation, serial and
            // lot values to "lots", while a plain code bar posts only the code to "cles".
            if (isCodeBarLot)
            {
                var dto = new
                {
                    CodeVentil1 = artLot.CodeVentil1,
                    CodeVentil2 = artLot.CodeVentil2,
                    CodeVentil3 = artLot.CodeVentil3,
                    NumSerie = artLot.NumSerie,
                    NumLot = artLot.NumLot,
                    CodeBar = codeBar
                };
                // The anonymous object is serialized as the body, and the deserialized response is
                // discarded.
                await api.PostAsync<ArtIdRefVentilLot>($"{DossierName}/articles/{artLot.IdArticle}/lots", dto);
            }
            else
            {
                var dto = new
                {
                    CodeBar = codeBar
                };

                // The response is deserialized as ArtCleInfoDto and then ignored.
                await api.PostAsync<ArtCleInfoDto>($"{DossierName}/articles/{artLot.IdArticle}/cles", dto);
            }
        }

        public async Task PrintLabel(Guid id, string resourcetype)
        {
            // Guid.ToString uses the default hyphenated "D" format for ResourceId.
            var dto = new PrintJobDto
            {
                ResourceType = resourcetype,
                ResourceId = id.ToString()
            };

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, JsonResolver);

            // Awaited only for completion; the returned string is not used.
            await api.PostAsync<string>($"{DossierName}/printjobs", dto);
        }
    }
}
