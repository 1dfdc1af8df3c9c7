/*
 * Drives closing a stock location one article at a time, using the location's stock and casier
 * codes from _localStore.StockCasier for every server and repository call. OnNavigatedTo shows the
 * first article from the bundle passed in navigation. LoadNextArticleToClose fills the bindable
 * properties from the bundle's first lot line and the fetched article. Apply records the counted
 * quantity Qu as an inventory, then loads the next article; when none is left it closes the
 * location, shows an alert and navigates back. CloseLockerAll closes everything after two
 * confirmations. Apply and CloseLockerAll share CanNavigate as a guard against repeated taps.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SOLRELIO.GalreVik.Mobile.Common;
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.ViewModels;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using SOLRELIO.GalreVik.Mobile.Common.Xamlib;
using BelvaLio.Models;
using BelvaLio.Properties;
using MapsterMapper;
using Microsoft.Extensions.Logging;
using CommonResources = SOLRELIO.GalreVik.Mobile.Common.Properties.Resources;

namespace BelvaLio.ViewModels
{
    /// <summary>
    /// Fermeture d'un casier.
    /// </summary>
    public partial class CloseArticleViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Supplies StockCasier, whose CodeStock and CodeCasier identify the location in every
        /// proxy and repository call and whose text forms the page title.
        /// </summary>
        private readonly LocalStore _localStore;
        private readonly IMyAppContext _appContext;
        private readonly IRepo _repo;
        /// <summary>
        /// The cast throws InvalidCastException if the injected IProxy is not a Proxy instance.
        /// </summary>
        private readonly Proxy _proxy;
        private readonly IMapper _mapper;
        private readonly ILogger<CloseArticleViewModel> _logger;
        /// <summary>
        /// The current article and its lot/stock line are set together by LoadNextArticleToClose
        /// and cleared together when ToCloseCount is 0.
        /// </summary>
        private ArticleInfo _article;
        private InventArtLotStock _artInfoStock;

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Copied from the app context in OnNavigatedTo.
        /// </summary>
        [ObservableProperty]
        private bool _isAdmin;

        /// <summary>
        /// ToCloseCount of the last bundle loaded.
        /// </summary>
        [ObservableProperty]
        private int _countToClose;

        // Article

        [NotifyCanExecuteChangedFor(nameof(ApplyCommand))]
        [ObservableProperty]
        private string _refArticle;

        [ObservableProperty]
        private string? _refArtFou;

        [ObservableProperty]
        private string? _refArtFab;

        [ObservableProperty]
        private string _libelle;

        [ObservableProperty]
        private string _imageArticle;

        [ObservableProperty]
        private string _unite;

        [ObservableProperty]
        private string _stockDefCode;

        [ObservableProperty]
        private string _casierDefCode;

        /// <summary>
        /// CodeVentil1 to CodeVentil3, NumSerie and NumLot identify the lot line being counted;
        /// they come from _artInfoStock and are sent back to CreateInvent by Apply.
        /// </summary>
        [ObservableProperty]
        private string? _codeVentil1;

        [ObservableProperty]
        private string? _codeVentil2;

        [ObservableProperty]
        private string? _codeVentil3;

        [ObservableProperty]
        private string? _numSerie;

        [ObservableProperty]
        private string? _numLot;

        /// <summary>
        /// QuStock, QuPrep, QuPret and QuCas are display values copied from the current lot line;
        /// Apply does not send them.
        /// </summary>
        [ObservableProperty]
        private decimal _quStock;

        [ObservableProperty]
        private decimal _quPrep;

        [ObservableProperty]
        private decimal _quPret;

        [ObservableProperty]
        private decimal _quCas;

        // Labels

        [ObservableProperty]
        private string _references;

        [ObservableProperty]
        private string _casierDefText;

        /// <summary>
        /// True when the article's default stock and casier are exactly the current location.
        /// </summary>
        [ObservableProperty]
        private bool _isDefaultCasier;

        [ObservableProperty]
        private string? _libelleAndVentil;

        /// <summary>
        /// Uses the DLC format when the article has GererDLC set, otherwise the serial/lot format.
        /// </summary>
        [ObservableProperty]
        private string? _serialLotText;

        // Inventaire des articles
        // Quantité saisie physiquement

        [NotifyCanExecuteChangedFor(nameof(ApplyCommand))]
        [ObservableProperty]
        private decimal _qu;

        #endregion

        #region Commands

        /// <summary>
        /// Imprimer l'étiquette de l'article.
        /// </summary>
        [RelayCommand]
        private async Task Label()
        {
            try
            {
                // Cleared first so an earlier error does not stay shown after a successful print.
                Message = null;

                using (new RunningCursor(this, 500))
                {
                    await _proxy.PrintLabel(_article.Id, "ArticleLabel");
                }
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
        }

        /// <summary>
        /// Peut exécuter la commande Apply.
        /// </summary>
        private bool CanExecuteApplyCommand() => !string.IsNullOrEmpty(RefArticle) && Qu >= 0;

        /// <summary>
        /// Appliquer.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanExecuteApplyCommand))]
        private async Task Apply()
        {
            // A second tap while an earlier Apply or CloseLockerAll is still running returns here
            // without doing anything.
            if (!CanNavigate)
            {
                return;
            }

            // Bloquer les interactions avec les entrées et les autres commandes pour le "debounce mechanism".
            CanNavigate = false;

            try
            {
                Message = null;
                // Declared outside the using block so the alert and navigation run after the busy
                // scope has ended.
                bool isFinished = false;

                using (new RunningCursor(this, 500))
                {
                    // Créer un inventaire.
                    await _proxy.CreateInvent(_article.Id, CodeVentil1, CodeVentil2, CodeVentil3, NumSerie, NumLot,
                        _localStore.StockCasier.CodeStock, _localStore.StockCasier.CodeCasier, Qu, false, false);

                    // Charger le prochain article à fermer.
                    var hasNext = await LoadNextArticleToClose();
                    // Example: when the server returns ToCloseCount 0 after the last article's
                    // inventory, hasNext is false, so the location is closed, the alert is shown
                    // and the page goes back.
                    isFinished = !hasNext;
                    // Reset after the inventory succeeds so the next article starts with an empty
                    // count; if CreateInvent throws, this line is skipped and the entered Qu stays
                    // for a retry.
                    Qu = 0;

                    if (isFinished)
                    {
                        // Runs after CreateInvent, so the last article's count is recorded before
                        // the location is closed.
                        await _repo.CloseCasierAsync(_localStore.StockCasier.CodeStock, _localStore.StockCasier.CodeCasier);
                    }
                }

                // Si le casier est terminé
                if (isFinished)
                {
                    await PageDialogService.DisplayAlertAsync(string.Empty, Resources.CloseLockerFinished, CommonResources.Ok);

                    // Retour à la page précédente.
                    await NavigationService.GoBackAsync();
                    // Returning here skips restoring CanNavigate because the page is being left.
                    return;
                }

                CanNavigate = true;
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                // Restored so the user can try again after an error.
                CanNavigate = true;
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
        }

        /// <summary>
        /// Peut exécuter la commande CloseLockerAll.
        /// </summary>
        private bool CanExecuteCloseLockerAllCommand() => true;

        /// <summary>
        /// Fermer l'emplacement et tous les articles à fermer.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanExecuteCloseLockerAllCommand))]
        private async Task CloseLockerAll()
        {
            if (!CanNavigate)
            {
                return;
            }

            // Bloquer les interactions avec les entrées et les autres commandes pour le "debounce mechanism".
            CanNavigate = false;

            try
            {
                Message = null;

                // Two confirmations in a row; declining either one falls through to restore
                // CanNavigate.
                if (await PageDialogService.DisplayAlertAsync(string.Empty, Resources.QstCloseAll, CommonResources.Yes, CommonResources.No))
                {
                    if (await PageDialogService.DisplayAlertAsync(string.Empty, Resources.QstCloseAll2, CommonResources.Yes, CommonResources.No))
                    {
                        using (new RunningCursor(this, 500))
                        {
                            // Closes the whole location in one call; unlike Apply, no inventory is
                            // created per article.
                            await _repo.CloseCasierAllAsync(_localStore.StockCasier.CodeStock, _localStore.StockCasier.CodeCasier);
                        }

                        await PageDialogService.DisplayAlertAsync(string.Empty, Resources.CloseLockerFinished, CommonResources.Ok);

                        // Retour à la page précédente.
                        await NavigationService.GoBackAsync();
                        return;
                    }
                }

                // Reached when either question was declined.
                CanNavigate = true;
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                CanNavigate = true;
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
        }

        /// <summary>
        /// Commande pour le "Pull down to refresh"
        /// </summary>
        [RelayCommand]
        private async Task Refresh()
        {
            // Refresh does not check or change CanNavigate and does not use RunningCursor.
            Message = null;

            try
            {
                // No bundle is passed, so the next article is always fetched from the server.
                var hasNext = await LoadNextArticleToClose();
                // IsRefreshing is cleared on both paths so the pull-to-refresh spinner always
                // stops.
                IsRefreshing = false;
                // A refresh that finds nothing left closes the location, as the last Apply does.
                if (!hasNext)
                {
                    await _repo.CloseCasierAsync(_localStore.StockCasier.CodeStock, _localStore.StockCasier.CodeCasier);
                    await PageDialogService.DisplayAlertAsync(string.Empty, Resources.CloseLockerFinished, CommonResources.Ok);
                    await NavigationService.GoBackAsync();
                }
            }
            catch (Exception ex)
            {
                IsRefreshing = false;
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
        }

        #endregion

        /// <summary>
        /// Gets the quantity decimals
        /// </summary>
        /// <value>
        /// The quantity decimals
        /// </value>
        public int DecimalesQu => _appContext?.Dossier?.DecimalesQu ?? 0;

        /// <summary>
        /// Ctor
        /// </summary>
        public CloseArticleViewModel(INavigationService navigationService, IPageDialogService pageDialogService, LocalStore localStore, IMyAppContext appContext,
        IRepo repo, IProxy proxy, IMapper mapper, ILogger<CloseArticleViewModel> logger, ILogger<ViewModelBase> loggerViewModelBase) : base(navigationService, pageDialogService, loggerViewModelBase)
        {
            _localStore = localStore;
            _appContext = appContext;
            _repo = repo;
            // The concrete type is kept for PrintLabel, CreateInvent and the fetch calls.
            _proxy = (Proxy)proxy;
            _mapper = mapper;
            _logger = logger;
        }

        /// <summary>
        /// Initialisation de la page après l'avoir accédé.
        /// </summary>
        /// <param name="parameters">Paramètres de navigation.</param>
        public override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            // The base handling runs first, then the page's own initialisation.
            await base.OnNavigatedTo(parameters);
            Message = null;

            try
            {
                using (new RunningCursor(this, 500))
                {
                    // The title uses StockCasier's string form.
                    Title = $"{_localStore.StockCasier} - {Resources.Closing}";
                    IsAdmin = _appContext.IsAdmin;
                    // The bundle read from navigation lets the first article show without another
                    // server request.
                    InventArtToCloseBundle artToCloseBundle = parameters.GetValue<InventArtToCloseBundle>("ArtToCloseBundle");
                    await LoadNextArticleToClose(artToCloseBundle);
                }
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
        }

        /// <summary>
        /// Charger le prochain article à fermer.
        /// </summary>
        /// <param name="artToCloseBundle">Le paquet qui contient le nombre d'articles à fermer et un élément.</param>
        /// <returns></returns>
        private async Task<bool> LoadNextArticleToClose(InventArtToCloseBundle? artToCloseBundle = null)
        {
            // A supplied bundle is used as it is; otherwise the next article for the current
            // location is requested.
            artToCloseBundle ??= await _proxy.GetNextArticleToCloseAsync(_localStore.StockCasier.CodeStock, _localStore.StockCasier.CodeCasier);

            // Casier terminé.
            if (artToCloseBundle.ToCloseCount == 0)
            {
                // Both are cleared so nothing refers to an article that is no longer pending.
                _artInfoStock = null;
                _article = null;
                return false;
            }

            // Only the first lot line of the bundle is shown; CountToClose shows the total still
            // pending.
            _artInfoStock = artToCloseBundle.ArtLotStocks.First();
            CountToClose = artToCloseBundle.ToCloseCount;

            // The full article record is fetched using the lot line's IdArticle.
            _article = await _proxy.GetArticleByIdAsync(_artInfoStock.IdArticle);
            // The formatting below reads RefArticle, RefArtFou, RefArtFab, StockDefCode,
            // CasierDefCode and Libelle, which are set nowhere else in this class, so it has to
            // run after this map.
            _mapper.Map(_article, this);

            References = FormatHelper.References(RefArticle, RefArtFou, RefArtFab);
            CasierDefText = FormatHelper.CasierText(StockDefCode, CasierDefCode);
            IsDefaultCasier = _article != null && _article.CodeStockDef == _localStore.StockCasier.CodeStock && _article.CodeCasierDef == _localStore.StockCasier.CodeCasier;
            // Lot-level values are assigned after the map, so they replace any same-named values
            // the map wrote.
            CodeVentil1 = _artInfoStock.CodeVentil1;
            CodeVentil2 = _artInfoStock.CodeVentil2;
            CodeVentil3 = _artInfoStock.CodeVentil3;
            NumSerie = _artInfoStock.NumSerie;
            NumLot = _artInfoStock.NumLot;
            QuStock = _artInfoStock.QuStock;
            QuPrep = _artInfoStock.QuPrep;
            QuPret = _artInfoStock.QuPret;
            QuCas = _artInfoStock.QuCas;

            // Labels
            LibelleAndVentil = FormatHelper.LibelleAndVentilText(Libelle, CodeVentil1, CodeVentil2, CodeVentil3);
            // Both formatters receive false as their third argument.
            SerialLotText = _article.GererDLC ? FormatHelper.DlcLotText(NumSerie, NumLot, false) : FormatHelper.SerialLotText(NumSerie, NumLot, false);

            // True tells Apply and Refresh that another article is now on screen.
            return true;
        }
    }
}
