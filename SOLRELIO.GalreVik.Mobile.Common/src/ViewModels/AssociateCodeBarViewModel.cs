/*
 * Lets the user pick an article, with its ventilation and serial/lot values, and bind a barcode
 * received by navigation to it. Typed searches and scanner events both go through SearchArticle,
 * which asks the controller and, when an article is found, loads its record through the proxy and
 * maps it onto this object. CanNavigate acts as a busy flag shared by the commands and the scan
 * handler, so a new operation is ignored while another runs. The scan subscription is added in
 * OnNavigatedTo and removed in OnNavigatedFrom and Disappearing. AssociateCodeBar sends the
 * association to the proxy and goes back with the resulting lot.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using SOLRELIO.GalreVik.Mobile.Common.Audio;
using SOLRELIO.GalreVik.Mobile.Common.Controllers;
using SOLRELIO.GalreVik.Mobile.Common.Extensions;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Scanning;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using SOLRELIO.GalreVik.Mobile.Common.Xamlib;
using MapsterMapper;
using Microsoft.Extensions.Logging;

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

public partial class AssociateCodeBarViewModel : ViewModelBase, IArtIdRefVentilLot
{
    private readonly ArticleVentilController _artVentilController;
    private readonly ProxyBase _proxy;
    private readonly IMapper _mapper;
    private readonly ILogger<AssociateCodeBarViewModel> _logger;
    private readonly IAudioService _audioService;
    private readonly IScannerService _scanner;

    public AssociateCodeBarViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
        ArticleVentilController artVentilController, IProxy proxy, IMapper mapper,
        Microsoft.Extensions.Logging.ILogger<AssociateCodeBarViewModel> logger, Microsoft.Extensions.Logging.ILogger<ViewModelBase> viewModelBaseLogger)
     : base(navigationService, pageDialogService, viewModelBaseLogger)
    {
        _artVentilController = artVentilController;
        // The cast throws InvalidCastException unless the injected IProxy is a ProxyBase, so this
        // view model requires that implementation.
        _proxy = (ProxyBase)proxy;
        _mapper = mapper;
        _logger = logger;

        // These two services come from the global Ioc container rather than the constructor, so
        // they must be registered there before this view model is built; GetRequiredService throws
        // otherwise.
        _audioService = Ioc.Default.GetRequiredService<IAudioService>();
        _scanner = Ioc.Default.GetRequiredService<IScannerService>();

        // Default image name set before any article is loaded.
        ImageArticle = "article.png";
    }

    /// <summary>
    /// An event handler has to be async void; SearchArticle catches its own exceptions inside its
    /// try block. A null event argument gives a null search, which SearchArticle turns into an
    /// empty string.
    /// </summary>
    private async void OnScanDataCollected(object? sender, StatusEventArgs e)
    {
        // isBarCode is true here, so a failed scanned search also beeps.
        await SearchArticle(e?.BarCodeData, true);
    }

    #region CodeBar
    [ObservableProperty] private string? _codeBar;
    #endregion

    #region Search
    [ObservableProperty] private string? _search;

    [RelayCommand]
    private async Task SearchArticle() => await SearchArticle(Search, false);

    /// <summary>
    /// Set only from the "WithNegatives" parameter on a new navigation, then forwarded to the
    /// article search and to the serial/lot dialog.
    /// </summary>
    private bool _withNegatives = false;
    private async Task SearchArticle(string? search, bool isBarCode)
    {
        // Busy guard: the call returns silently while another operation holds CanNavigate.
        if (!CanNavigate) return;
        CanNavigate = false;
        Message = null;
        try
        {
            var response = await _artVentilController.SearchArticle(search ?? string.Empty, isBarCode, false, _withNegatives);
            switch (response.retVal)
            {
                // Returning here skips the reset below, so CanNavigate stays false, while the
                // finally block still clears Search.
                case SearchArticleResponse.Navigate:
                    return;

                case SearchArticleResponse.Ok:
                    await LoadDataAsync(response.artIdRefVentilLot);
                    break;

                case SearchArticleResponse.NotFound:
                    // For example, a search for "ABC" that finds nothing shows the unknown-article
                    // message formatted with "ABC"; for a scan, the text is the barcode data.
                    Message = string.Format(Properties.Resources.ErrUnknownArticle, search);
                    break;
            }
            CanNavigate = true;
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
            // Audible feedback is given only for scanned input, where the user may not be looking
            // at the screen.
            if (isBarCode) _audioService.Beep();
            CanNavigate = true;
        }
        finally
        {
            // Search is cleared after every outcome, including the Navigate return and exceptions.
            Search = null;
        }
    }
    #endregion

    #region Article
    [ObservableProperty] private Guid _idArticle;
    [ObservableProperty] private string? _refArticle;
    [ObservableProperty] private string? _refArtFou;
    [ObservableProperty] private string? _refArtFab;
    [ObservableProperty] private string? _libelle;
    [ObservableProperty] private string? _imageArticle;
    [ObservableProperty] private string? _unite;
    [ObservableProperty] private string? _codeStockDef;
    [ObservableProperty] private string? _codeCasierDef;
    /// <summary>
    /// Changing IsVentil re-evaluates whether ChangeVentil can run.
    /// </summary>
    [ObservableProperty][NotifyCanExecuteChangedFor(nameof(ChangeVentilCommand))] private bool _isVentil;
    [ObservableProperty] private bool _numSerieRequis;
    [ObservableProperty] private bool _numLotRequis;
    [ObservableProperty] private bool _gererDLC;
    [ObservableProperty] private string? _codeVentil1;
    [ObservableProperty] private string? _codeVentil2;
    [ObservableProperty] private string? _codeVentil3;
    [ObservableProperty] private string? _numSerie;
    [ObservableProperty] private string? _numLot;
    /// <summary>
    /// HasArticle gates three commands, so they stay disabled until LoadDataAsync finds an article.
    /// </summary>
    [ObservableProperty][NotifyCanExecuteChangedFor(nameof(ChangeVentilCommand), nameof(ChangeSerLotCommand), nameof(AssociateCodeBarCommand))]
    private bool _hasArticle;
    [ObservableProperty] private bool _isDefaultCasier;
    [ObservableProperty] private bool _ventilIsMissing;
    /// <summary>
    /// Set by CalculateProps; association is allowed only for a found article whose required
    /// ventilation is present.
    /// </summary>
    [ObservableProperty][NotifyCanExecuteChangedFor(nameof(AssociateCodeBarCommand))] private bool _hasValidArticle;
    [ObservableProperty] private string? _references;
    [ObservableProperty] private string? _casierDefText;
    [ObservableProperty] private string? _libelleAndVentil;
    /// <summary>
    /// Derived in LoadDataAsync from the three serial, lot and DLC flags.
    /// </summary>
    [ObservableProperty][NotifyCanExecuteChangedFor(nameof(ChangeVentilCommand), nameof(ChangeSerLotCommand))]
    private bool _serLotRequis;
    [ObservableProperty] private string? _serialLotText;

    [RelayCommand]
    private async Task BrowseArticle()
    {
        if (!CanNavigate) return;
        CanNavigate = false;
        Message = null;
        try
        {
            // The chosen article is handled when the page is returned to: OnNavigatedTo's non-New
            // branch loads any "ArticleLot" parameter.
            var p = new NavigationParameters
            {
                { "GetVentilSerLot", true}
            };
            // Only the catch block resets CanNavigate; after a successful navigation the flag
            // stays false.
            await NavigationService.Navigate2Async("BrowseArticlesPage", p);
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
            CanNavigate = true;
        }
        finally
        {
            Search = null;
        }
    }

    [RelayCommand(CanExecute = nameof(CanChangeVentil))]
    private async Task ChangeVentil()
    {
        if (!CanNavigate) return;
        CanNavigate = false;
        Message = null;

        try
        {
            // The current codes are copied into a fresh Ventilation so the dialog edits a separate
            // object; a null result means cancel and leaves this view model unchanged.
            IVentilation currentVentil = new Ventilation();
            currentVentil.SetVentil(this);
            var changedVentil = await _artVentilController.EditVentilDialog(IdArticle, currentVentil);
            if (changedVentil != null)
            {
                this.SetVentil(changedVentil);
                // Recomputed because VentilIsMissing, HasValidArticle and the display texts depend
                // on the ventilation codes.
                CalculateProps();
            }
            // The dialog is closed, confirmed or cancelled: the page's commands and scans work again.
            CanNavigate = true;
        }
        catch (Exception ex)
        {
            CanNavigate = true;
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
        }
    }
    private bool CanChangeVentil => HasArticle && IsVentil;

    [RelayCommand(CanExecute = nameof(CanChangeSerLot))]
    private async Task ChangeSerLot()
    {
        if (!CanNavigate) return;
        CanNavigate = false;
        Message = null;

        try
        {
            // This view model itself is passed as the ventilation, so the serial/lot dialog sees
            // the current codes.
            IVentilation ventil = this;
            ISerialLot currentSerLot = new SerialLot();
            currentSerLot.SetSerialLot(this);
            // The dialog receives the article's serial, lot and DLC requirements and the negatives
            // flag taken from navigation.
            var options = new SerialLotOptions()
            {
                NumSerieRequis = NumSerieRequis,
                NumLotRequis = NumLotRequis,
                GererDLC = GererDLC,
                WithVentilLotsNegatives = _withNegatives
            };
            var changedSerLot = await _artVentilController.EditSerialLotDialog(IdArticle, ventil, currentSerLot, null, options: options);
            if (changedSerLot != null)
            {
                this.SetSerialLot(changedSerLot);
                CalculateProps();
            }
            CanNavigate = true;
        }
        catch (Exception ex)
        {
            CanNavigate = true;
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
        }
    }
    private bool CanChangeSerLot => HasArticle && SerLotRequis;
    #endregion

    #region Associate CodeBar
    [RelayCommand(CanExecute = nameof(CanAssociateCodeBar))]
    private async Task AssociateCodeBar()
    {
        if (!CanNavigate) return;
        CanNavigate = false;
        Message = null;

        try
        {
            // Snapshot of this view model's article, ventilation and lot values, sent to the proxy
            // and then handed back to the previous page.
            var lot = new ArtIdRefVentilLot(this);
            // The last argument is true when the article is ventilated or needs serial/lot data; a
            // null CodeBar is sent as an empty string.
            await _proxy.AssociateCodeBar(lot, CodeBar ?? "", IsVentil || SerLotRequis);

            var p = new NavigationParameters
            {
                { "Source","AssociateCodeBarPage" },
                { "ArticleLot", lot }
            };
            // On success CanNavigate stays false because the page is being left.
            await NavigationService.GoBackAsync(p);
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
            CanNavigate = true;
        }
    }
    private bool CanAssociateCodeBar => HasArticle && HasValidArticle;
    #endregion

    #region Methods
    public override async Task Disappearing()
    {
        await base.Disappearing();

        // The handler is removed both here and in OnNavigatedFrom; removing a handler that is no
        // longer attached has no effect on a default C# event.
        _scanner.OnScanDataCollected -= OnScanDataCollected;
    }

    public override async Task OnNavigatedFrom(INavigationParameters parameters)
    {
        await base.OnNavigatedFrom(parameters);
        _scanner.OnScanDataCollected -= OnScanDataCollected;
    }

    public override async Task OnNavigatedTo(INavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        try
        {
            // Subscribed on every navigation to this page, whether new or back.
            _scanner.OnScanDataCollected += OnScanDataCollected;
            Message = null;
            // A new navigation reads the barcode and negatives flag. _withNegatives is taken
            // whenever the "CodeBar" key exists, even if the barcode is empty, while CodeBar and
            // Title change only for a non-empty value.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                if (parameters.ContainsKey("CodeBar"))
                {
                    string? codeBar = parameters.GetValue<string?>("CodeBar");
                    _withNegatives = parameters.GetValue<bool>("WithNegatives");
                    if (!string.IsNullOrEmpty(codeBar))
                    {
                        CodeBar = codeBar;
                        Title = string.Format(Properties.Resources.AssociateCodeBar, CodeBar);
                    }
                }
            }
            else
            {
                // Back navigation, such as returning from the browse page, loads the article lot
                // passed back, if any.
                if (parameters.ContainsKey("ArticleLot"))
                {
                    var artLot = parameters.GetValue<IArtIdRefVentilLot?>("ArticleLot");
                    if (artLot != null)
                    {
                        await LoadDataAsync(artLot);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
        }
    }
    #endregion

    #region Load Data
    private async Task LoadDataAsync(IArtIdRefVentilLot artLot)
    {
        // A null lot leaves every property unchanged.
        if (artLot == null)
        {
            return;
        }

        var articleInfo = await _proxy.GetArticleByIdAsync(artLot?.IdArticle);
        // A null record sets HasArticle false, which disables the ventilation, serial/lot and
        // association commands.
        HasArticle = articleInfo != null;

        _mapper.Map(articleInfo, this);

        CasierDefText = AppHelpers.FormatHelper.CasierText(CodeStockDef, CodeCasierDef);
        // For example, an article needing only DLC gives SerLotRequis true, enabling ChangeSerLot.
        SerLotRequis = NumSerieRequis || NumLotRequis || GererDLC;

        // Ventilation and serial/lot values are applied from artLot after the mapping, so they are
        // the last values written.
        this.SetVentil(artLot);
        this.SetSerialLot(artLot);

        CalculateProps();
    }

    private void CalculateProps()
    {
        // For example, IsVentil true with no ventilation codes gives VentilIsMissing true and
        // HasValidArticle false, disabling AssociateCodeBar; a non-ventilated article is never
        // missing one.
        VentilIsMissing = IsVentil && !this.HasVentil();
        HasValidArticle = HasArticle && !VentilIsMissing;
        References = AppHelpers.FormatHelper.References(RefArticle, RefArtFou, RefArtFab);
        LibelleAndVentil = AppHelpers.FormatHelper.LibelleAndVentilText(Libelle, CodeVentil1, CodeVentil2, CodeVentil3);
        SerialLotText = AppHelpers.FormatHelper.SerialLotText(NumSerie, NumLot, false);
    }
    #endregion
}
