/*
 * Turns a searched code or text into an article plus the ventil and serial/lot choices it
 * requires, driving dialogs and page navigation along the way. SearchArticle first tries a direct
 * barcode lookup, then a capped list query: zero matches go to NotFoundHandler, one to
 * GetArtLotDialogs, several to a browse page. GetArtLotDialogs chains PickArticleVentils and then
 * EditSerialLotDialog, and any cancelled dialog makes the whole chain return null. Each result
 * comes back as a SearchArticleResponse tag, paired with the built article-lot only on Ok.
 */
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Mvvm.DependencyInjection;
using SOLRELIO.GalreVik.Mobile.Common.Audio;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Properties;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.ViewModels;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using static SOLRELIO.GalreVik.Mobile.Common.Extensions.IVentilationExtensions;
using static SOLRELIO.GalreVik.Mobile.Common.Extensions.ISerialLotExtensions;
using static SOLRELIO.GalreVik.Mobile.Common.Extensions.StringExtensions;

namespace SOLRELIO.GalreVik.Mobile.Common.Controllers
{
    public class ArticleVentilController
    {
        private IPageDialogService _pageDialogService;
        private INavigationService _navigationService;
        private readonly Mvvm.Dialogs.IDialogService _dialogService;
        private AppSettings _appSettings;
        private readonly ProxyBase _proxy;
        private readonly IAudioService _audioService;

        public ArticleVentilController(IPageDialogService pageDialogService, INavigationService navigationService, Mvvm.Dialogs.IDialogService dialogService, AppSettings appSettings, IProxy proxy)
        {
            _pageDialogService = pageDialogService;
            _navigationService = navigationService;
            _appSettings = appSettings;
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            // The cast to ProxyBase runs before the null check, so a null proxy throws
            // ArgumentNullException, while a non-null IProxy of another type throws
            // InvalidCastException.
            _proxy = (ProxyBase)proxy ?? throw new ArgumentNullException(nameof(proxy));
            // The audio service comes from the global Ioc container rather than the constructor,
            // so it must be registered before construction or GetRequiredService throws.
            _audioService = Ioc.Default.GetRequiredService<IAudioService>();
        }

        public async Task<(SearchArticleResponse retVal, IArtIdRefVentilLot? artIdRefVentilLot)> SearchArticle(string search, bool isBarCode, bool associateUnknownBarCode, bool withNegatives)
        {
            // Text that IsEAN13 accepts is handled as a barcode even when the caller did not say
            // so.
            if (!isBarCode && search.IsEAN13())
            {
                isBarCode = true;
            }
            if (isBarCode)
            {
                IArtIdRefVentilLot? artLot = await _proxy.GetArtLotAsync(search);

                // When the lookup gives null, the search continues as a list query with isBarCode
                // still true.
                if (artLot != null)
                {
                    return (SearchArticleResponse.Ok, artLot);
                }
            }
            // At most FixedListMaxCount articles come back, so a count above one never shows the
            // full match set.
            IList<ArticleListItem> artListItem = await _proxy.GetArticlesAsync(search, 0, _appSettings.FixedListMaxCount, isBarCode, true, true);
            if (artListItem.Count == 0)
            {
                SearchArticleResponse result = await NotFoundHandler(search, isBarCode, associateUnknownBarCode, withNegatives);
                return (result, null);
            }
            else if (artListItem.Count == 1)
            {
                // A single match skips the browse page; a null result from the dialogs is reported
                // as Cancel, which also covers an article the proxy could not load.
                IArtIdRefVentilLot? artLot = await GetArtLotDialogs(artListItem[0], null, withNegatives);
                if (artLot != null)
                {
                    return (SearchArticleResponse.Ok, artLot);
                }
                else
                {
                    return (SearchArticleResponse.Cancel, null);
                }
            }
            else
            {
                // GetVentilSerLot asks the browse page to run the ventil and serial/lot steps
                // itself; Navigate is returned at once, without an article-lot.
                var p = new NavigationParameters()
                {
                    { "Articles", artListItem },
                    { "GetVentilSerLot", true }
                };
                if (isBarCode)
                {
                    // The searched code is forwarded as CustomData only for barcode searches.
                    p.Add("CustomData", search);
                }
                await _navigationService.Navigate2Async("BrowseArticlesPage", p);
                return (SearchArticleResponse.Navigate, null);
            }
        }

        private async Task<SearchArticleResponse> NotFoundHandler(string search, bool isBarCode, bool associateUnknownBarCode, bool withNegatives)
        {
            // The beep sounds for every miss, even when no action sheet follows.
            _audioService.Beep();
            if (isBarCode && associateUnknownBarCode)
            {
                string rep = await _pageDialogService.DisplayActionSheetAsync(string.Format(Resources.UnknownArticleCodeBar, search), Resources.Cancel, null, Resources.AssociateCbToArt, Resources.CreateArticle);

                if (rep != Resources.Cancel)
                {
                    // Any answer other than Cancel picks a page: AssociateCbToArt leads to
                    // AssociateCodeBarPage, every other answer to CreateArticlePage.
                    string targetView = rep == Resources.AssociateCbToArt ? "AssociateCodeBarPage" : "CreateArticlePage";

                    var p = new NavigationParameters()
                    {
                        { "CodeBar", search },
                        { "WithNegatives", withNegatives }
                    };

                    await _navigationService.Navigate2Async(targetView, p);

                    return SearchArticleResponse.Navigate;
                }
            }
            // Text searches, barcode searches with association disabled and a cancelled action
            // sheet all end as NotFound.
            return SearchArticleResponse.NotFound;
        }

        public async Task<IArtIdRefVentilLot?> GetArtLotDialogs(Guid idArticle, IStockCasier stockCasier, bool withNegatives)
        {
            ArticleInfo? articleInfo = await _proxy.GetArticleByIdAsync(idArticle);
            // A missing article gives null info, which the overload below turns into a null
            // result.
            return await GetArtLotDialogs(articleInfo, stockCasier, withNegatives);
        }

        public async Task<IArtIdRefVentilLot?> GetArtLotDialogs(IArticleKeyAttrib? articleInfo, IStockCasier stockCasier, bool withNegatives)
        {
            if (articleInfo == null)
            {
                return null;
            }
            Guid idArticle = articleInfo.IdArticle;

            // The article-lot starts with only the id and reference; ventil and serial/lot data
            // are added in that order.
            ArtIdRefVentilLot artLot = new ArtIdRefVentilLot()
            {
                IdArticle = idArticle,
                RefArticle = articleInfo.RefArticle
            };
            // The ventil is set before the serial/lot step because artLot itself is handed to that
            // dialog as its IVentilation, so the dialog sees the chosen ventil.
            if (articleInfo.IsVentil)
            {
                IVentilation? ventil = await PickArticleVentils(idArticle);
                if (ventil == null)
                {
                    return null;
                }
                artLot.SetVentil(ventil);
            }
            // The serial/lot dialog opens when any of the three flags is set; for example an
            // article with only GererDLC true still goes through it.
            if (articleInfo.NumSerieRequis || articleInfo.NumLotRequis || articleInfo.GererDLC)
            {
                IVentilation ventil = artLot;
                SerialLotOptions options = new()
                {
                    NumSerieRequis = articleInfo.NumSerieRequis,
                    NumLotRequis = articleInfo.NumLotRequis,
                    GererDLC = articleInfo.GererDLC,
                    WithVentilLotsNegatives = withNegatives
                };
                ISerialLot? serLot = await EditSerialLotDialog(idArticle, ventil, stockCasier, options);
                if (serLot == null)
                {
                    return null;
                }
                artLot.SetSerialLot(serLot);
            }
            return artLot;
        }

        public async Task<IVentilation?> PickArticleVentils(Guid? idArticle)
        {
            if (!idArticle.HasValue)
            {
                return null;
            }
            // An article without a ventil group returns null, the same value as a cancelled pick,
            // so callers cannot tell the two apart.
            GroupeVentil? groupeVentil = await _proxy.GetGroupeVentilByIdArticleAsync(idArticle);
            if (groupeVentil == null)
            {
                return null;
            }
            Ventilation ventil = new();

            // The first choice's id is passed to the second-level lookup; it stays null when the
            // group has no first nature.
            Guid? idElementVentil1 = null;
            if (groupeVentil.NatureVentil1 != null)
            {
                IList<ElementVentil> items = await _proxy.GetArticleVentils1Async(idArticle);
                ElementVentil? ventil1 = await GetVentil(groupeVentil.NatureVentil1.Libelle, items);
                if (ventil1 == null)
                {
                    return null;
                }
                idElementVentil1 = ventil1.Id;
                ventil.CodeVentil1 = ventil1.Code;
            }
            // Each nature is optional on its own: a group with natures 1 and 3 shows two pickers
            // and leaves CodeVentil2 unset.
            if (groupeVentil.NatureVentil2 != null)
            {
                IList<ElementVentil> items = await _proxy.GetArticleVentils2Async(idArticle, idElementVentil1);
                ElementVentil? ventil2 = await GetVentil(groupeVentil.NatureVentil2.Libelle, items);
                if (ventil2 == null)
                {
                    return null;
                }
                ventil.CodeVentil2 = ventil2.Code;
            }
            if (groupeVentil.NatureVentil3 != null)
            {
                // Unlike the second level, the third list is requested from the article alone,
                // without the first choice.
                IList<ElementVentil> items = await _proxy.GetArticleVentils3Async(idArticle);
                ElementVentil? ventil3 = await GetVentil(groupeVentil.NatureVentil3.Libelle, items);
                if (ventil3 == null)
                {
                    return null;
                }
                ventil.CodeVentil3 = ventil3.Code;
            }
            return ventil;
        }

        private async Task<ElementVentil?> GetVentil(string natureLibelle, IList<ElementVentil> items)
        {
            // A null list throws rather than counting as a cancel, so the proxy calls above must
            // return a list.
            if (items == null) throw new ArgumentNullException(nameof(items));

            if (items.Count == 0)
            {
                // An empty list yields a default ElementVentil instead of null, so the level
                // counts as chosen and the sequence goes on without a dialog.
                return new();
            }

            DialogParameters p = new()
            {
                { "Title", natureLibelle },
                { "Items", items }
            };

            IDialogResult result = await _dialogService.ShowDialog2Async("ElementVentilPickerView", p);
            // A null result or a result with no parameters means the picker was dismissed.
            if (result == null || result.Parameters.Count == 0)
            {
                return null;
            }
            else
            {
                // A new ElementVentil is built from the returned Id and Code, and a missing Code
                // becomes string.Empty.
                return new ElementVentil()
                {
                    Id = result.Parameters.GetValue<Guid>("Id"),
                    Code = result.Parameters.GetValue<string>("Code") ?? string.Empty
                };
            }
        }

        public async Task<IVentilation?> EditVentilDialog(Guid idArticle, IVentilation currentVentil)
        {
            EditVentilParameters editParameters = new()
            {
                IdArticle = idArticle,
                Ventilation = currentVentil
            };
            DialogParameters p = new()
            {
                { "EditParameters", editParameters }
            };
            // The edited ventil comes back under the Ventil key; a dismissed dialog gives null, as
            // with the other dialogs.
            IDialogResult result = await _dialogService.ShowDialog2Async("EditVentilView", p);
            if (result == null || result.Parameters.Count == 0)
            {
                return null;
            }
            else
            {
                return result.Parameters.GetValue<IVentilation>("Ventil");
            }
        }

        public async Task<ISerialLot?> EditSerialLotDialog(Guid idArticle, IVentilation ventil, IStockCasier stockCasier, SerialLotOptions options)
        {
            // This overload opens the dialog with no current serial/lot, as when an article is
            // first picked.
            return await EditSerialLotDialog(idArticle, ventil, null, stockCasier, options);
        }

        public async Task<ISerialLot?> EditSerialLotDialog(Guid idArticle, IVentilation ventil, ISerialLot? currentSerialLot, IStockCasier stockCasier, SerialLotOptions options)
        {
            EditSerialLotParameters editParameters = new()
            {
                IdArticle = idArticle,
                Ventilation = ventil,
                SerialLot = currentSerialLot,
                StockCasier = stockCasier,
                Options = options
            };
            DialogParameters p = new()
            {
                { "EditParameters", editParameters }
            };
            // The caller's options, stock location and current values go in one
            // EditSerialLotParameters; the result is read from the SerialLot key, and null means
            // the dialog was dismissed.
            IDialogResult result = await _dialogService.ShowDialog2Async("EditSerialLotView", p);
            if (result == null || result.Parameters.Count == 0)
            {
                return null;
            }
            else
            {
                return result.Parameters.GetValue<ISerialLot>("SerialLot");
            }
        }
    }
}
