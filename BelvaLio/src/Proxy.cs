/*
 * Wraps the inventory web API for one dossier. Each method builds a fresh WebApiClient from the
 * factory and endpoint URL held by the base class, plus the resolver held here. It then sends one
 * or two requests under a path that starts with DossierName. The class keeps no state of its own
 * besides the resolver. Both close methods follow their request with a second call that re-reads
 * the casier stats, so callers get the figures after the change. CreateInvent posts a count and
 * can follow it with a JSON Patch on the article.
 */
using SOLRELIO.GalreVik.Mobile.Common;
using SOLRELIO.GalreVik.Mobile.Common.Dtos;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Web;
using SOLRELIO.Sys;
using BelvaLio.Models;
using MapsterMapper;
using System.Net.Http;
using System.Text.Json.Serialization.Metadata;

namespace BelvaLio
{
    public class Proxy : ProxyBase
    {
        /// <summary>
        /// Handed to each WebApiClient created below; it is the System.Text.Json type-info resolver
        /// injected at construction.
        /// </summary>
        private readonly IJsonTypeInfoResolver _jsonTypeInfoResolver;

        /// <summary>
        /// The literal "invent" goes to ProxyBase with the other dependencies; HttpClientFactory,
        /// EndPointUrl and DossierName used below come from that base.
        /// </summary>
        public Proxy(AppSettings appSettings, IMyAppContext appContext,
                IMapper mapper,
                IHttpClientFactory httpClientFactory, IJsonTypeInfoResolver jsonTypeInfoResolver) :
              base(httpClientFactory, appSettings, appContext, mapper, "invent")
        {
            _jsonTypeInfoResolver = jsonTypeInfoResolver;
        }

        public static Proxy Instance
        {
            get
            {
                // Resolves IProxy from the CommunityToolkit default container on every access;
                // GetRequiredService throws when none is registered, and the as-cast yields null
                // if the registered implementation is not this class.
                return CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetRequiredService<IProxy>() as Proxy;
            }
        }

        /// <summary>
        /// Récupère l'inventaire encours
        /// </summary>
        public async Task<InvGroup> GetLastInvGroupAsync()
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, _jsonTypeInfoResolver);
            // The path is DossierName followed by /invent/groups/last, and the deserialised
            // InvGroup is returned unchanged.
            return await api.GetAsync<InvGroup>($"{DossierName}/invent/groups/last");

        }

        /// <summary>
        /// Crée un groupe d'inventaire
        /// </summary>
        public async Task CreateInvGroupAsync()
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, _jsonTypeInfoResolver);
            // The POST sends no body, and its string result is awaited and dropped.
            await api.PostAsync<string>($"{DossierName}/invent/groups", null);
        }

        /// <summary>
        /// Récupère les stocks-casiers
        /// <code>
        /// GET:/invent/stocks-casiers
        /// </code>
        /// </summary>
        public async Task<IList<InventStockCasierListItem>> GetStockCasiersListAsync()
        {
            // The query always sends with_closed=true, and no parameter lets a caller change it.
            return await new WebApiClient(HttpClientFactory, EndPointUrl, _jsonTypeInfoResolver)
               .GetAsync<IList<InventStockCasierListItem>>($"{DossierName}/invent/stocks-casiers?with_closed=true");
        }
        /// <summary>
        /// Infos sur l'inventaire
        /// </summary>
        public async Task<InventPosStats> GetStatsAsync()
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, _jsonTypeInfoResolver);
            return await api.GetAsync<InventPosStats>($"{DossierName}/invent/stats");
        }
        /// <summary>
        /// Récupère le total des casier
        /// </summary>
        /// <param name="codeStock">EXP|DEP|RES|STO|CHA</param>
        /// <param name="codeCasier">(min:1,max:20)</param>
        public async Task<InventStockCasierStats> GetStockCasierStatsAsync(string codeStock, string codeCasier)
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, _jsonTypeInfoResolver);
            // Both codes pass through QueryBuilder.UrlEncode because they are spliced into the
            // path segment code={stock}+{casier}, where the plus joins them; stock STO and casier
            // A1 give .../stocks-casiers/code=STO+A1/stats.
            codeStock = QueryBuilder.UrlEncode(codeStock);
            codeCasier = QueryBuilder.UrlEncode(codeCasier);
            // The extra true argument is the only difference from the content call's GetAsync;
            // this method is also reused by both close methods and by Repo.ReloadStoreAsync.
            return await api.GetAsync<InventStockCasierStats>($"{DossierName}/invent/stocks-casiers/code={codeStock}+{codeCasier}/stats", true);
        }

        /// <summary>
        /// Récupère les articles encours dans le casier
        /// </summary>
        public async Task<IList<ArtLotStockListItem>> GetStockCasierContentAsync(string codeStock, string codeCasier)
        {
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, _jsonTypeInfoResolver);
            codeStock = QueryBuilder.UrlEncode(codeStock);
            codeCasier = QueryBuilder.UrlEncode(codeCasier);
            // Uses the same encoded code=stock+casier segment as the stats call, ending in
            // /content instead.
            return await api.GetAsync<IList<ArtLotStockListItem>>($"{DossierName}/invent/stocks-casiers/code={codeStock}+{codeCasier}/content");
        }

        /// <summary>
        /// Infos sur l'article en cours de comptage
        /// </summary>
        public async Task<InventArtLotStock> GetInventArticleInfoStockAsync(Guid? idArticle, string codeVentil1, string codeVentil2, string codeVentil3, string numSerie, string numLot, string codeStock, string codeCasier)
        {
            // With no article id the method returns null without sending any request, so callers
            // must handle a null result.
            if (!idArticle.HasValue)
                return null;


            var api = new WebApiClient(HttpClientFactory, EndPointUrl, _jsonTypeInfoResolver);
            // Every filter is added even when null or empty; how the builder treats such values
            // decides which of them reach the query string.
            var qb = new QueryBuilder();
            qb.Add("codeventil1", codeVentil1);
            qb.Add("codeventil2", codeVentil2);
            qb.Add("codeventil3", codeVentil3);
            qb.Add("numserie", numSerie);
            qb.Add("numlot", numLot);
            qb.Add("codestock", codeStock);
            qb.Add("codecasier", codeCasier);

            // The builder's string form is appended directly after info-stock; idArticle prints as
            // its Guid value because HasValue was checked above.
            return await api.GetAsync<InventArtLotStock>($"{DossierName}/invent/articles/{idArticle}/info-stock{qb}");
        }

        /// <summary>
        /// Trouve le prochain article à compter
        /// </summary>
        public async Task<InventArtToCloseBundle> GetNextArticleToCloseAsync(string codeStock, string codeCasier)
        {
            var qb = new QueryBuilder();
            qb.Add("codestock", codeStock);
            qb.Add("codecasier", codeCasier);
            // take=1 limits the request to one next article; Repo.StartCloseLockerAsync reads
            // ToCloseCount from the returned bundle to decide whether the casier can be closed.
            qb.Add("take", 1);

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, _jsonTypeInfoResolver);
            return await api.GetAsync<InventArtToCloseBundle>($"{DossierName}/invent/articles/not-in-inv{qb}");
        }

        /// <summary>
        /// Crée un inventaire sur un article()
        /// </summary>
        public async Task CreateInvent(
            Guid idArticle,
            string codeVentil1,
            string codeVentil2,
            string codeVentil3,
            string numSerie,
            string numLot,
            string codeStock,
            string codeCasier,
            decimal qu,
            bool sumToInv,
            bool setCasierDef
        )
        {
            // Ventilation, stock and casier codes go through ToUpperOrEmpty, while serial and lot
            // numbers go through GetValueOrEmpty; setCasierDef is not part of the body.
            var dto = new CreateInventDto
            {
                IdArticle = idArticle,
                CodeVentil1 = codeVentil1.ToUpperOrEmpty(),
                CodeVentil2 = codeVentil2.ToUpperOrEmpty(),
                CodeVentil3 = codeVentil3.ToUpperOrEmpty(),
                NumSerie = numSerie.GetValueOrEmpty(),
                NumLot = numLot.GetValueOrEmpty(),
                CodeStock = codeStock.ToUpperOrEmpty(),
                CodeCasier = codeCasier.ToUpperOrEmpty(),
                Qu = qu,
                SumToInv = sumToInv
            };

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, _jsonTypeInfoResolver);
            // The POST must finish before the patch, so if it throws, the default-casier patch is
            // never sent.
            await api.PostAsync<dynamic>($"{DossierName}/invent", dto);

            if (setCasierDef)
            {
                // A single JSON Patch replace on /StockCasierDef sets the article's default stock
                // and casier to the codes exactly as passed, without the ToUpperOrEmpty used in
                // the DTO above.
                var patchCasierDef = new JsonPatchOperationDto
                {
                    Op = "replace",
                    Path = "/StockCasierDef",
                    Value = new PatchStockCasierValue
                    {
                        CodeStock = codeStock,
                        CodeCasier = codeCasier,
                    }
                };

                // The patch targets the articles resource rather than invent, and is sent as a
                // one-element array.
                await api.PatchAsync<string>($"{DossierName}/articles/{idArticle}", new JsonPatchOperationDto[] { patchCasierDef });
            }
        }

        /// <summary>
        /// Clot un casier.
        /// Permet d'archiver les données de façon à ce que le compte se 
        /// repositionne à zéro la prochaine fois (recomptage)
        /// <code>
        /// POST:/&lt;id_dossier&gt;/invent/closecasierall
        /// </code>
        /// </summary>
        public async Task<InventStockCasierStats> CloseCasierAllAsync(string codeStock, string codeCasier)
        {
            // Sends ToClose true with both codes; ReOpenCasier builds the same DTO with ToClose
            // false.
            var dto = new CloseCasierDto
            {
                CodeStock = codeStock,
                CodeCasier = codeCasier,
                ToClose = true
            };

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, _jsonTypeInfoResolver);
            await api.PostAsync<string>($"{DossierName}/invent/closecasierall", dto);
            // After the archive, the stats are fetched again so the caller receives the casier's
            // state following the close.
            return await GetStockCasierStatsAsync(codeStock, codeCasier);

        }
        /// <summary>
        /// Clot un casier (sert à libérer un casier pour une autre personne)
        /// <code>
        /// PATCH:/&lt;id_dossier&gt;/invent/casiers/InvGroupIdClo
        /// </code>
        /// </summary>
        public async Task<InventStockCasierStats> CloseCasierAsync(string codeStock, string codeCasier)
        {
            var dto = new CloseCasierDto
            {
                CodeStock = codeStock,
                CodeCasier = codeCasier,
                ToClose = true
            };

            var api = new WebApiClient(HttpClientFactory, EndPointUrl, _jsonTypeInfoResolver);
            // This is the same PATCH route that ReOpenCasier uses; only the ToClose flag tells
            // closing from reopening.
            await api.PatchAsync<string>($"{DossierName}/invent/casiers/InvGroupIdClo", dto);
            return await GetStockCasierStatsAsync(codeStock, codeCasier);

        }

        /// <summary>
        /// Reverses CloseCasierAsync by sending ToClose false on the same route; unlike the close
        /// methods, it returns nothing and re-reads no stats.
        /// </summary>
        public async Task ReOpenCasier(string codeStock, string codeCasier)
        {
            var dto = new CloseCasierDto()
            {
                CodeStock = codeStock,
                CodeCasier = codeCasier,
                ToClose = false
            };
            var api = new WebApiClient(HttpClientFactory, EndPointUrl, _jsonTypeInfoResolver);
            await api.PatchAsync<string>($"{DossierName}/invent/casiers/InvGroupIdClo", dto);
        }
    }
}
