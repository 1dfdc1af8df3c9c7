using System.Globalization;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using SOLRELIO.GalreVik.Mobile.Common.Audio;
using SOLRELIO.GalreVik.Mobile.Common.Controllers;
using SOLRELIO.GalreVik.Mobile.Common.Extensions;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Scanning;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Messages;
using MapsterMapper;
using CommonResources = SOLRELIO.GalreVik.Mobile.Common.Properties.Resources;

namespace BelvaLio.ViewModels
{
    /// <summary>
    /// Comptage d'un article dans le casier en cours.
    /// </summary>
    public partial class ArticleViewModel : ViewModelBase, IArtIdRefVentilLot
    {
        #region Fields

        private readonly ArticleVentilController _artVentilController;
        private readonly IDialogService _dialogService;
        private readonly LocalStore _localStore;
        private readonly IMyAppContext _appContext;
        private readonly IRepo _repo;
        private readonly Proxy _proxy;
        private readonly IMapper _mapper;
        private readonly ILogger<ArticleViewModel> _logger;
        private readonly IAudioService _audioService;
        private readonly IScannerService _scanner;

        #endregion

        #region Bindable Properties

        // Recherche

        [ObservableProperty]
        private string? _search;

        // Article (mapped from ArticleInfo)

        [ObservableProperty]
        private Guid _idArticle;

        [ObservableProperty]
        private string? _refArticle;

        [ObservableProperty]
        private string? _refArtFou;

        [ObservableProperty]
        private string? _refArtFab;

        [ObservableProperty]
        private string? _libelle;

        [ObservableProperty]
        private string? _imageArticle;

        [ObservableProperty]
        private string? _unite;

        [ObservableProperty]
        private string? _codeStockDef;

        [ObservableProperty]
        private string? _codeCasierDef;

        [NotifyCanExecuteChangedFor(nameof(ChangeVentilCommand))]
        [ObservableProperty]
        private bool _isVentil;

        [ObservableProperty]
        private bool _numSerieRequis;

        [ObservableProperty]
        private bool _numLotRequis;

        [ObservableProperty]
        private bool _gererDLC;

        /// <summary>
        /// Quantity of the article in all lockers (ArticleInfo.QuCas).
        /// </summary>
        [ObservableProperty]
        private decimal _quAllCas;

        // Lot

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

        // Stock of the lot in this locker (InventArtLotStock)

        [ObservableProperty]
        private decimal _quStock;

        [ObservableProperty]
        private decimal _quPrep;

        [ObservableProperty]
        private decimal _quPret;

        [ObservableProperty]
        private decimal _quCas;

        [ObservableProperty]
        private bool _isOnInv;

        [ObservableProperty]
        private DateTime? _dateInv;

        [ObservableProperty]
        private decimal? _quOnInv;

        [ObservableProperty]
        private string? _inventoriedOnText;

        // States

        [NotifyCanExecuteChangedFor(nameof(ChangeVentilCommand), nameof(ChangeSerLotCommand), nameof(LabelCommand), nameof(DetailsCommand))]
        [ObservableProperty]
        private bool _hasArticle;

        [ObservableProperty]
        private bool _ventilIsMissing;

        [NotifyCanExecuteChangedFor(nameof(ApplyCommand), nameof(PlusMinusCommand))]
        [ObservableProperty]
        private bool _hasValidArticle;

        [NotifyCanExecuteChangedFor(nameof(ChangeSerLotCommand))]
        [ObservableProperty]
        private bool _serLotRequis;

        [ObservableProperty]
        private bool _isDefaultCasier;

        /// <summary>
        /// Make this locker the article's default locker when the count is applied.
        /// </summary>
        [ObservableProperty]
        private bool _setCasierDef;

        /// <summary>
        /// True once the count of the lot shown has been applied.
        /// </summary>
        [ObservableProperty]
        private bool _isApplied;

        // Labels

        [ObservableProperty]
        private string? _references;

        [ObservableProperty]
        private string? _casierDefText;

        [ObservableProperty]
        private string? _libelleAndVentil;

        [ObservableProperty]
        private string? _serialLotText;

        // Progress of the locker

        [ObservableProperty]
        private Color _progressColor;

        [ObservableProperty]
        private double _progressPercent;

        // Quantité saisie physiquement

        [NotifyCanExecuteChangedFor(nameof(ApplyCommand))]
        [ObservableProperty]
        private decimal _qu;

        #endregion

        #region Commands

        /// <summary>
        /// Retour à la page du casier.
        /// </summary>
        [RelayCommand]
        private async Task GoBack()
        {
            if (!CanNavigate)
            {
                return;
            }

            CanNavigate = false;

            try
            {
                await NavigationService.GoBackAsync();
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
            finally
            {
                CanNavigate = true;
            }
        }

        /// <summary>
        /// Rechercher l'article saisi.
        /// </summary>
        [RelayCommand]
        private async Task SearchArticle() => await SearchArticle(Search, false);

        /// <summary>
        /// Parcourir les articles. The chosen article comes back through OnNavigatedTo ("ArticleLot").
        /// </summary>
        [RelayCommand]
        private async Task BrowseArticle()
        {
            if (!CanNavigate)
            {
                return;
            }

            CanNavigate = false;
            Message = null;

            try
            {
                var parameters = new NavigationParameters
                {
                    { "GetVentilSerLot", true }
                };
                await NavigationService.Navigate2Async(ViewNames.BrowseArticles, parameters);
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
            finally
            {
                CanNavigate = true;
                Search = null;
            }
        }

        /// <summary>
        /// Créer un article. The created article comes back through OnNavigatedTo ("ArticleLot").
        /// </summary>
        [RelayCommand]
        private async Task CreateArticle()
        {
            if (!CanNavigate)
            {
                return;
            }

            CanNavigate = false;
            Message = null;

            try
            {
                await NavigationService.Navigate2Async(ViewNames.CreateArticle);
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
            finally
            {
                CanNavigate = true;
            }
        }

        private bool CanExecuteChangeVentilCommand() => HasArticle && IsVentil;

        /// <summary>
        /// Changer la ventilation de l'article en cours.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanExecuteChangeVentilCommand))]
        private async Task ChangeVentil()
        {
            if (!CanNavigate)
            {
                return;
            }

            CanNavigate = false;
            Message = null;

            try
            {
                // The dialog gets a copy, so a cancel (null) leaves this lot untouched.
                var currentVentil = _mapper.Map<Ventilation>(this);
                var changedVentil = await _artVentilController.EditVentilDialog(IdArticle, currentVentil);
                if (changedVentil != null)
                {
                    this.SetVentil(changedVentil);

                    using (new RunningCursor(this, 500))
                    {
                        await LoadLotDataAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
            finally
            {
                CanNavigate = true;
            }
        }

        private bool CanExecuteChangeSerLotCommand() => HasArticle && SerLotRequis;

        /// <summary>
        /// Changer le numéro de série, le lot ou la DLC de l'article en cours.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanExecuteChangeSerLotCommand))]
        private async Task ChangeSerLot()
        {
            if (!CanNavigate)
            {
                return;
            }

            CanNavigate = false;
            Message = null;

            try
            {
                var ventil = _mapper.Map<Ventilation>(this);
                var currentSerLot = _mapper.Map<SerialLot>(this);
                var options = new SerialLotOptions
                {
                    NumSerieRequis = NumSerieRequis,
                    NumLotRequis = NumLotRequis,
                    GererDLC = GererDLC,
                    WithVentilLotsNegatives = false
                };
                // The locker scopes the lots the dialog offers.
                var changedSerLot = await _artVentilController.EditSerialLotDialog(IdArticle, ventil, currentSerLot, _localStore.StockCasier, options);
                if (changedSerLot != null)
                {
                    this.SetSerialLot(changedSerLot);

                    using (new RunningCursor(this, 500))
                    {
                        await LoadLotDataAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
            finally
            {
                CanNavigate = true;
            }
        }

        private bool CanExecuteLabelCommand() => HasArticle;

        /// <summary>
        /// Imprimer l'étiquette de l'article.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanExecuteLabelCommand))]
        private async Task Label()
        {
            try
            {
                Message = null;

                using (new RunningCursor(this, 500))
                {
                    await _proxy.PrintLabel(IdArticle, "ArticleLabel");
                }
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
        }

        /// <summary>
        /// Voir le contenu du casier. A lot chosen there comes back through OnNavigatedTo ("ArticleLot").
        /// </summary>
        [RelayCommand]
        private async Task SeeContent()
        {
            if (!CanNavigate)
            {
                return;
            }

            CanNavigate = false;
            Message = null;

            try
            {
                await NavigationService.Navigate2Async(ViewNames.CasierContent);
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
            finally
            {
                CanNavigate = true;
            }
        }

        private bool CanExecuteDetailsCommand() => HasArticle;

        /// <summary>
        /// Afficher le détail de l'article.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanExecuteDetailsCommand))]
        private async Task Details()
        {
            if (!CanNavigate)
            {
                return;
            }

            CanNavigate = false;

            try
            {
                await _dialogService.ShowDialog2Async(ViewNames.ArticleDetails, new DialogParameters { { "Model", this } });
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
            finally
            {
                CanNavigate = true;
            }
        }

        private bool CanExecutePlusMinusCommand(string? value) => HasValidArticle;

        /// <summary>
        /// Ajouter ou retirer une unité. The buttons pass "1" or "-1" as strings.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanExecutePlusMinusCommand))]
        private void PlusMinus(string? value)
        {
            Qu += decimal.Parse(value ?? "0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Peut exécuter la commande Apply.
        /// </summary>
        private bool CanExecuteApplyCommand() => HasValidArticle && Qu >= 0;

        /// <summary>
        /// Appliquer : enregistre le comptage du lot dans ce casier.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanExecuteApplyCommand))]
        private async Task Apply()
        {
            if (!CanNavigate)
            {
                return;
            }

            CanNavigate = false;

            try
            {
                Message = null;

                using (new RunningCursor(this, 500))
                {
                    // The count replaces an earlier count of this lot in this locker (sumToInv false,
                    // as in CloseArticleViewModel); the locker becomes the default one when asked.
                    await _proxy.CreateInvent(IdArticle, CodeVentil1, CodeVentil2, CodeVentil3, NumSerie, NumLot,
                        _localStore.StockCasier.CodeStock, _localStore.StockCasier.CodeCasier, Qu, false, SetCasierDef);

                    IsApplied = true;

                    if (SetCasierDef)
                    {
                        CodeStockDef = _localStore.StockCasier.CodeStock;
                        CodeCasierDef = _localStore.StockCasier.CodeCasier;
                        SetCasierDef = false;
                        UpdateCasierDef();
                    }

                    // The earlier count shown is now this one, and the locker's progress follows.
                    await LoadStockInfoAsync();
                    await _repo.ReloadStoreAsync();
                    UpdateProgress();
                }
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
            finally
            {
                CanNavigate = true;
            }
        }

        /// <summary>
        /// Commande pour le "Pull down to refresh"
        /// </summary>
        [RelayCommand]
        private async Task Refresh()
        {
            Message = null;

            try
            {
                await _repo.ReloadStoreAsync();
                UpdateProgress();

                if (HasArticle)
                {
                    await LoadStockInfoAsync();
                }

                IsRefreshing = false;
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
        public int DecimalesQu => _appContext?.Dossier?.DecimalesQu ?? 0;

        /// <summary>
        /// Ctor
        /// </summary>
        public ArticleViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            ArticleVentilController artVentilController, IDialogService dialogService,
            LocalStore localStore, IRepo repo, IProxy proxy, IMyAppContext appContext, IMapper mapper,
            ILogger<ArticleViewModel> logger, ILogger<ViewModelBase> loggerViewModelBase) : base(navigationService, pageDialogService, loggerViewModelBase)
        {
            _artVentilController = artVentilController;
            _dialogService = dialogService;
            _localStore = localStore;
            _repo = repo;
            _proxy = (Proxy)proxy;
            _appContext = appContext;
            _mapper = mapper;
            _logger = logger;

            // As AssociateCodeBarViewModel does, audio and scanner come from Ioc.Default.
            _audioService = Ioc.Default.GetRequiredService<IAudioService>();
            _scanner = Ioc.Default.GetRequiredService<IScannerService>();

            ImageArticle = "article.png";
        }

        #region Navigation

        /// <summary>
        /// Initialisation de la page après l'avoir accédé ; an "ArticleLot" parameter (from
        /// BrowseArticlesPage, AssociateCodeBarPage, CreateArticlePage, CasierContentPage or the locker
        /// page) loads that lot.
        /// </summary>
        public override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);

            // Balanced by the unsubscriptions in OnNavigatedFrom and Disappearing; removing first
            // keeps a single subscription if the page is shown again without leaving it.
            _scanner.OnScanDataCollected -= OnScanDataCollected;
            _scanner.OnScanDataCollected += OnScanDataCollected;
            CanNavigate = true;
            Message = null;

            try
            {
                using (new RunningCursor(this, 500))
                {
                    await _repo.ReloadStoreAsync();
                    Title = _localStore.StockCasier?.ToString();
                    UpdateProgress();

                    if (parameters.ContainsKey("ArticleLot"))
                    {
                        await LoadDataAsync(parameters.GetValue<IArtIdRefVentilLot>("ArticleLot"));
                    }
                }
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
        }

        public override async Task OnNavigatedFrom(INavigationParameters parameters)
        {
            await base.OnNavigatedFrom(parameters);
            _scanner.OnScanDataCollected -= OnScanDataCollected;
        }

        public override async Task Disappearing()
        {
            await base.Disappearing();
            _scanner.OnScanDataCollected -= OnScanDataCollected;
        }

        #endregion

        #region Search

        /// <summary>
        /// async void because it is an event handler; SearchArticle catches its own exceptions.
        /// </summary>
        private async void OnScanDataCollected(object? sender, StatusEventArgs e)
        {
            await SearchArticle(e?.BarCodeData, true);
        }

        /// <summary>
        /// Shared by the search command and the scanner. A lot barcode gives the lot at once; one
        /// article goes through the variant and serial/lot dialogs; several open BrowseArticlesPage;
        /// an unknown barcode offers to associate it or to create an article (those pages return the
        /// lot through OnNavigatedTo).
        /// </summary>
        private async Task SearchArticle(string? search, bool isBarCode)
        {
            if (!CanNavigate)
            {
                return;
            }

            CanNavigate = false;
            Message = null;

            try
            {
                var (response, artLot) = await _artVentilController.SearchArticle(search ?? string.Empty, isBarCode, true, false);
                switch (response)
                {
                    case SearchArticleResponse.Ok:
                        using (new RunningCursor(this, 500))
                        {
                            await LoadDataAsync(artLot);
                        }
                        break;

                    // The controller has already beeped.
                    case SearchArticleResponse.NotFound:
                        Message = string.Format(CommonResources.ErrUnknownArticle, search);
                        break;
                }
            }
            catch (Exception ex)
            {
                Message = ex.GetExceptionMessage();
                _logger.LogError("An unexpected error occured: {ex}", ex);
                if (isBarCode)
                {
                    _audioService.Beep();
                }
            }
            finally
            {
                CanNavigate = true;
                Search = null;
            }
        }

        #endregion

        #region Load Data

        /// <summary>
        /// Charger l'article et le lot à compter.
        /// </summary>
        private async Task LoadDataAsync(IArtIdRefVentilLot artLot)
        {
            if (artLot == null)
            {
                return;
            }

            var articleInfo = await _proxy.GetArticleByIdAsync(artLot.IdArticle);
            HasArticle = articleInfo != null;
            if (!HasArticle)
            {
                CalculateProps();
                return;
            }

            // Copies the article's members (ArticleInfo => ArticleViewModel config); the locker
            // quantities come from the stock info below.
            _mapper.Map(articleInfo, this);

            UpdateCasierDef();
            SerLotRequis = NumSerieRequis || NumLotRequis || GererDLC;
            SetCasierDef = false;

            // Ventil and serial/lot come from the lot, not from the article.
            this.SetVentil(artLot);
            this.SetSerialLot(artLot);

            await LoadLotDataAsync();
        }

        /// <summary>
        /// After a change of lot (article, ventilation or serial/lot): labels, stock info, a fresh
        /// quantity and the focus on the quantity entry.
        /// </summary>
        private async Task LoadLotDataAsync()
        {
            CalculateProps();

            await LoadStockInfoAsync();

            Qu = 0;
            IsApplied = false;

            WeakReferenceMessenger.Default.Send(new ViewFocusMessage(), "FocusQuantityEntry");
        }

        /// <summary>
        /// Quantities of the lot in this locker and its earlier count.
        /// </summary>
        private async Task LoadStockInfoAsync()
        {
            var artInfoStock = await _proxy.GetInventArticleInfoStockAsync(IdArticle, CodeVentil1, CodeVentil2, CodeVentil3, NumSerie, NumLot,
                _localStore.StockCasier.CodeStock, _localStore.StockCasier.CodeCasier);

            QuStock = artInfoStock.QuStock;
            QuPrep = artInfoStock.QuPrep;
            QuPret = artInfoStock.QuPret;
            QuCas = artInfoStock.QuCas;
            IsOnInv = artInfoStock.IsOnInv;
            DateInv = artInfoStock.DateInv;
            QuOnInv = artInfoStock.QuOnInv;
            InventoriedOnText = string.Format(BelvaLio.Properties.Resources.InventoriedOn, DateInv);
        }

        /// <summary>
        /// Default locker text, and whether it is the locker being counted.
        /// </summary>
        private void UpdateCasierDef()
        {
            CasierDefText = FormatHelper.CasierText(CodeStockDef, CodeCasierDef);
            IsDefaultCasier = CodeStockDef == _localStore.StockCasier.CodeStock && CodeCasierDef == _localStore.StockCasier.CodeCasier;
        }

        /// <summary>
        /// Recomputes derived flags and texts after any change of article, ventil or serial/lot.
        /// </summary>
        private void CalculateProps()
        {
            VentilIsMissing = IsVentil && !this.HasVentil();
            HasValidArticle = HasArticle && !VentilIsMissing;
            References = FormatHelper.References(RefArticle, RefArtFou, RefArtFab);
            LibelleAndVentil = FormatHelper.LibelleAndVentilText(Libelle, CodeVentil1, CodeVentil2, CodeVentil3);
            SerialLotText = GererDLC ? FormatHelper.DlcLotText(NumSerie, NumLot, false) : FormatHelper.SerialLotText(NumSerie, NumLot, false);
        }

        /// <summary>
        /// Progress of the locker from its stats in the local store.
        /// </summary>
        private void UpdateProgress()
        {
            ProgressColor = _localStore.StockCasier.ProgressColor;
            ProgressPercent = _localStore.StockCasier.ProgressPercent;
        }

        #endregion
    }
}
