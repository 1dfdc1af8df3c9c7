/*
 * Drives the locker screen from the local store. Loads, refreshes and commands that change the
 * locker update the store, then MapData copies the store's locker stats, closing flag and
 * inventory group into the bound properties, whose changes re-evaluate the commands' CanExecute. A
 * locker is chosen by barcode, either typed or scanned through the weak-reference messenger, which
 * is registered only while the page is shown. It can also come back from BrowseInvCasiersPage as a
 * navigation parameter read in OnNavigatedTo. Closing a locker always goes through CloseProcedure,
 * started from CloseLocker, Next or a return from CasierContentPage.
 */
using CommunityToolkit.Mvvm.Messaging;
using MapsterMapper;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Message;
using CommonResources = SOLRELIO.GalreVik.Mobile.Common.Properties.Resources;

namespace BelvaLio.ViewModels;

/// <summary>
/// The locker screen: choose the locker to count (barcode typed or scanned, or picked in the list),
/// see its progress, close or reopen it, and go on to the counting screen.
/// </summary>
public partial class CasierViewModel : SignedInViewModelBase
{
    #region Fields

    /// <summary>
    /// Holds the current locker (StockCasier), the IsClosing flag and the inventory group
    /// (InvGroup). MapData takes all of its display state from here.
    /// </summary>
    private readonly LocalStore _localStore;
    private readonly IRepo _repo;
    private readonly Proxy _proxy;
    private readonly IMyAppContext _appContext;
    private readonly IMapper _mapper;
    private readonly ILogger<CasierViewModel> _logger;

    #endregion

    #region Bindable Properties

    /// <summary>
    /// Set by MapData from the local store: the mapping runs only when there is a locker, so it
    /// alone would never clear it.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SeeContentCommand))]
    [NotifyCanExecuteChangedFor(nameof(LabelCommand))]
    [NotifyCanExecuteChangedFor(nameof(CloseLockerCommand))]
    [NotifyCanExecuteChangedFor(nameof(ReOpenLockerCommand))]
    [NotifyCanExecuteChangedFor(nameof(NextCommand))]
    private bool _hasCasier;

    [ObservableProperty]
    private string _casierText;

    [ObservableProperty]
    private string _codeStock;

    [ObservableProperty]
    private string _codeCasier;

    /// <summary>
    /// These stats are only written by the mapping in MapData, so they keep the last locker's
    /// values after HasCasier turns false.
    /// </summary>
    [ObservableProperty]
    private int _artLotsDispo;

    [ObservableProperty]
    private int _artLotsOnInv;

    [ObservableProperty]
    private int _artLotsToCount;

    [ObservableProperty]
    private double _progressPercent;

    [ObservableProperty]
    private Color _progressColor;

    /// <summary>
    /// Never assigned directly in this class. MapData reads it right after the mapping to build
    /// IsClosingOrClosed and ClosedText.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(ReOpenLockerCommand))]
    [NotifyCanExecuteChangedFor(nameof(NextCommand))]
    private bool _isClosed;

    /// <summary>
    /// Mirrors _localStore.IsClosing. While it is true, Next runs CloseProcedure instead of opening
    /// ArticlePage, and CreateGroup is disabled.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(CreateGroupCommand))]
    private bool _isClosing;

    /// <summary>
    /// Kept as its own property so that CloseLockerCommand is re-evaluated when either state
    /// changes. It is computed in MapData.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(CloseLockerCommand))]
    private bool _isClosingOrClosed;

    [ObservableProperty]
    private string? _closedText;

    [ObservableProperty]
    private string _invGroupText;

    [ObservableProperty]
    private string _invGroupWarningText;

    /// <summary>
    /// True only when the group's status is Expired. It blocks closing and counting, but not
    /// reopening.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(CloseLockerCommand))]
    [NotifyCanExecuteChangedFor(nameof(NextCommand))]
    private bool _invGroupExpired;

    /// <summary>
    /// Set in MapData. CreateGroupCommand's CanExecute checks IsAdmin and IsClosing only, so this
    /// flag does not enable or disable the command.
    /// </summary>
    [ObservableProperty]
    private bool _canCreateGroup;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(CreateGroupCommand))]
    private bool _isAdmin;

    /// <summary>
    /// Read from the dossier on each arrival on the page. Scans are ignored while it is false.
    /// </summary>
    [ObservableProperty]
    private bool _useCodeStock;

    /// <summary>
    /// Bound to the barcode entry. GetCasierByCb takes the value and clears the entry before the
    /// lookup.
    /// </summary>
    [ObservableProperty]
    private string? _codeBar;

    #endregion

    public CasierViewModel(INavigationService navigationService,
                           IPageDialogService pageDialogService,
                           LocalStore localStore,
                           IRepo repo,
                           IProxy proxy,
                           IMyAppContext appContext,
                           IMapper mapper,
                           ILogger<CasierViewModel> logger,
                           ILogger<ViewModelBase> loggerViewModelBase) : base(navigationService, pageDialogService, loggerViewModelBase)
    {
        _localStore = localStore;
        _repo = repo;
        // The cast requires the injected IProxy to be a Proxy; any other implementation makes the
        // constructor throw InvalidCastException.
        _proxy = (Proxy)proxy;
        _appContext = appContext;
        _mapper = mapper;
        _logger = logger;
        // The default title. MapData replaces it with CasierText once a locker is selected.
        Title = CommonResources.SelectLocker;
    }

    #region Commands

    [RelayCommand]
    private async Task BrowseCasier()
    {
        // CanNavigate turns a second tap into a no-op while another navigation or dialog runs. The
        // finally block enables it again, and the other commands use the same pattern.
        if (!CanNavigate) return;

        CanNavigate = false;
        Message = null;
        try
        {
            // The chosen locker comes back through OnNavigatedTo ("CasierKey").
            await NavigationService.Navigate2Async("BrowseInvCasiersPage");
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
        finally
        {
            CanNavigate = true;
        }
    }

    /// <summary>
    /// Selects the locker whose barcode was typed in the entry or scanned.
    /// </summary>
    [RelayCommand]
    private async Task GetCasierByCb()
    {
        if (!CanNavigate) return;

        CanNavigate = false;
        Message = null;
        // The entry is cleared before the await, so it is empty for the next scan even when the
        // lookup fails. The local copy keeps the code for the message.
        var codeBar = CodeBar;
        CodeBar = null;
        try
        {
            using (new RunningCursor(this))
            {
                // A null result means the barcode is unknown. The message reuses the
                // unknown-barcode text with the scanned code in it.
                var casier = await _proxy.GetCasierByCbAsync(codeBar);
                if (casier == null)
                    Message = string.Format(CommonResources.UnknownArticleCodeBar, codeBar);
                else
                    await SelectLocker(casier.CodeStock, casier.CodeCasier);
            }
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
        finally
        {
            CanNavigate = true;
        }
    }

    [RelayCommand(CanExecute = nameof(HasCasier))]
    private async Task SeeContent()
    {
        if (!CanNavigate) return;

        CanNavigate = false;
        Message = null;
        try
        {
            // A lot picked in the content comes back through OnNavigatedTo ("ArticleLot").
            await NavigationService.Navigate2Async("CasierContentPage");
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
        finally
        {
            CanNavigate = true;
        }
    }

    /// <summary>
    /// Prints the locker's label.
    /// </summary>
    [RelayCommand(CanExecute = nameof(HasCasier))]
    private async Task Label()
    {
        Message = null;
        try
        {
            using (new RunningCursor(this, 500))
            {
                // StockCasier is read from the store. The command is enabled only when MapData
                // last found it non-null. Unlike the navigating commands, this one has no
                // CanNavigate guard.
                await _proxy.PrintLabel(_localStore.StockCasier.Id, "CasierLabel");
            }
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
    }

    /// <summary>
    /// Admins only, and never while a close of the current locker is pending.
    /// </summary>
    private bool CanExecuteCreateGroupCommand() => IsAdmin && !IsClosing;

    [RelayCommand(CanExecute = nameof(CanExecuteCreateGroupCommand))]
    private async Task CreateGroup()
    {
        if (!CanNavigate) return;

        CanNavigate = false;
        Message = null;
        try
        {
            // Nothing happens unless the user answers Yes.
            if (await PageDialogService.DisplayAlertAsync(string.Empty,
                    BelvaLio.Properties.Resources.QstCreateGroup, CommonResources.Yes, CommonResources.No))
            {
                using (new RunningCursor(this))
                {
                    await _proxy.CreateInvGroupAsync();
                    // The reload puts the new group, whose Id is shown below, in the local store.
                    await _repo.ReloadStoreAsync();
                    // Refreshes the group text, the warning and CanCreateGroup from the reloaded
                    // group.
                    MapData();
                }
                // This alert is shown after the cursor is disposed, so the busy indicator is gone
                // while it is on screen.
                await PageDialogService.DisplayAlertAsync(string.Empty, string.Format(BelvaLio.Properties.Resources.GroupCreated, _localStore.InvGroup.Id), CommonResources.Ok);
            }
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
        finally
        {
            CanNavigate = true;
        }
    }

    /// <summary>
    /// Example: a selected, open locker in an unexpired group with no close pending can be closed.
    /// Once IsClosing or IsClosed is true, this stays disabled and Next carries the close on.
    /// </summary>
    private bool CanExecuteCloseLockerCommand() => HasCasier && !InvGroupExpired && !IsClosingOrClosed;

    [RelayCommand(CanExecute = nameof(CanExecuteCloseLockerCommand))]
    private async Task CloseLocker()
    {
        if (!CanNavigate) return;

        CanNavigate = false;
        Message = null;
        try
        {
            // Errors from CloseProcedure land in the catch below, like any other error.
            if (await PageDialogService.DisplayAlertAsync(string.Empty,
                    BelvaLio.Properties.Resources.QstCloseLocker, CommonResources.Yes, CommonResources.No))
                await CloseProcedure();
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
        finally
        {
            CanNavigate = true;
        }
    }

    /// <summary>
    /// Unlike closing and counting, reopening does not check the group's status.
    /// </summary>
    private bool CanExecuteReOpenLockerCommand() => HasCasier && IsClosed;

    [RelayCommand(CanExecute = nameof(CanExecuteReOpenLockerCommand))]
    private async Task ReOpenLocker()
    {
        if (!CanNavigate) return;

        CanNavigate = false;
        Message = null;
        try
        {
            using (new RunningCursor(this))
            {
                // Uses the bound CodeStock and CodeCasier, which were set by the last mapping,
                // rather than reading the store.
                await _proxy.ReOpenCasier(CodeStock, CodeCasier);
                // ReOpenCasier does not return the stats: reload them.
                await _repo.ReloadStoreAsync();
                MapData();
            }
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
        finally
        {
            CanNavigate = true;
        }
    }

    /// <summary>
    /// A closed locker cannot be counted; it has to be reopened first.
    /// </summary>
    private bool CanExecuteNextCommand() => HasCasier && !InvGroupExpired && !IsClosed;

    /// <summary>
    /// Goes on to the counting screen; while a close of this locker is pending, goes on with the
    /// close instead (the Close buttons are hidden then).
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanExecuteNextCommand))]
    private async Task Next()
    {
        if (!CanNavigate) return;

        CanNavigate = false;
        Message = null;
        try
        {
            if (IsClosing)
                await CloseProcedure();
            else
                await NavigationService.Navigate2Async("ArticlePage");
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
        finally
        {
            CanNavigate = true;
        }
    }

    [RelayCommand]
    private async Task Refresh()
    {
        // Pull-to-refresh has no CanNavigate guard and no cursor. IsRefreshing is cleared on both
        // paths, so the spinner stops even when the reload fails.
        Message = null;
        try
        {
            await _repo.ReloadStoreAsync();
            MapData();
            IsRefreshing = false;
        }
        catch (Exception ex)
        {
            IsRefreshing = false;
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
    }

    #endregion

    public override async Task OnNavigatedTo(INavigationParameters parameters)
    {
        // Runs on every arrival, including returns from the pages opened here. That is why the
        // messenger registration is checked first: WeakReferenceMessenger throws when the same
        // recipient registers twice for one message type.
        await base.OnNavigatedTo(parameters);

        // Scans on this page are locker barcodes, read as if typed in the entry.
        if (!WeakReferenceMessenger.Default.IsRegistered<BarCodeScannedMessage>(this))
            WeakReferenceMessenger.Default.Register<CasierViewModel, BarCodeScannedMessage>(this, static (r, m) => r.OnBarCodeScanned(m.BarCode));

        try
        {
            using (new RunningCursor(this))
            {
                // These are set before MapData, which uses IsAdmin in the warning text and in
                // CanCreateGroup.
                IsAdmin = _appContext.IsAdmin;
                UseCodeStock = _appContext.Dossier.UseCodeStock;
                Message = null;
                await _repo.ReloadStoreAsync();
                MapData();
            }

            // Parameters are handled only after the store is reloaded and mapped, so
            // CloseProcedure and SelectLocker start from fresh data. With no Source, or any other
            // Source, only the reload happens.
            var source = parameters.GetValue<string>("Source");
            if (source == "CasierContentPage" && parameters.GetValue<string>("Action") == "CloseLocker")
            {
                // Confirmed on CasierContentPage already.
                await CloseProcedure();
            }
            else if (source == "BrowseInvCasiersPage" && parameters.TryGetValue("CasierKey", out InventStockCasierListItem casier))
            {
                using (new RunningCursor(this))
                    await SelectLocker(casier.CodeStock, casier.CodeCasier);
            }
            else if (source == "CasierContentPage" && parameters.TryGetValue("ArticleLot", out ArtLotStockListItem lot))
            {
                // A lot picked in the locker's content is counted on the counting screen.
                await NavigationService.Navigate2Async("ArticlePage", new NavigationParameters { { "ArticleLot", lot } });
            }
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
    }

    public override Task OnNavigatedFrom(INavigationParameters parameters)
    {
        // Scans made on other pages are not handled here. The next OnNavigatedTo registers again.
        WeakReferenceMessenger.Default.Unregister<BarCodeScannedMessage>(this);
        return base.OnNavigatedFrom(parameters);
    }

    /// <summary>
    /// async void, because it is a messenger callback. GetCasierByCb catches its own errors inside
    /// its try and shows them in Message.
    /// </summary>
    private async void OnBarCodeScanned(string barCode)
    {
        // Without stock codes the locker entry is hidden: there is no locker to scan.
        if (!UseCodeStock)
            return;

        // Takes the same path as a typed code. If a navigation is running, CanNavigate is false,
        // so the code stays in the entry without a lookup.
        CodeBar = barCode;
        await GetCasierByCb();
    }

    /// <summary>
    /// Makes the locker the current one in the local store. A close started on another locker
    /// does not follow: the closing flag is for the current locker only.
    /// </summary>
    private async Task SelectLocker(string codeStock, string codeCasier)
    {
        // A null result clears the store's locker, so MapData then sets HasCasier to false.
        var stockCasier = await _proxy.GetStockCasierStatsAsync(codeStock, codeCasier);
        // Example: the store holds stock A, locker 1, with IsClosing true. Picking A/2 clears the
        // flag, while picking A/1 again keeps it.
        if (_localStore.StockCasier?.CodeStock != stockCasier?.CodeStock || _localStore.StockCasier?.CodeCasier != stockCasier?.CodeCasier)
            _localStore.IsClosing = false;
        _localStore.StockCasier = stockCasier;
        MapData();
    }

    /// <summary>
    /// Starts closing the locker. With lots still to count, CloseArticlePage goes through them;
    /// otherwise the locker is already closed.
    /// </summary>
    private async Task CloseProcedure()
    {
        InventArtToCloseBundle bundle;
        using (new RunningCursor(this))
        {
            // The locker is taken from the store, not from the bound codes.
            bundle = await _repo.StartCloseLockerAsync(_localStore.StockCasier.CodeStock, _localStore.StockCasier.CodeCasier);
        }

        // Example: 3 lots left sends the bundle to CloseArticlePage. With 0 lots, MapData runs
        // without a reload, so it shows whatever StartCloseLockerAsync left in the local store.
        if (bundle.ToCloseCount > 0)
        {
            await NavigationService.Navigate2Async("CloseArticlePage", new NavigationParameters { { "ArtToCloseBundle", bundle } });
        }
        else
        {
            MapData();
            await PageDialogService.DisplayAlertAsync(string.Empty, BelvaLio.Properties.Resources.CloseLockerFinished, CommonResources.Ok);
        }
    }

    /// <summary>
    /// Shows the local store: the current locker's stats, its closing state and the group.
    /// </summary>
    private void MapData()
    {
        if (_localStore.StockCasier != null)
            _mapper.Map(_localStore.StockCasier, this);
        HasCasier = _localStore.StockCasier != null;
        // CasierText comes from the mapping just above, so the title must be set after it.
        Title = HasCasier ? CasierText : CommonResources.SelectLocker;

        IsClosing = _localStore.IsClosing;
        // IsClosing must be assigned first, because this reads the value just set.
        IsClosingOrClosed = IsClosing || IsClosed;
        // Closed wins over closing (the mapping copied the stats' own closed text).
        ClosedText = IsClosed ? BelvaLio.Properties.Resources.LockerIsClosed : IsClosing ? BelvaLio.Properties.Resources.LockerIsClosing : null;

        // The group texts, as on HomePage.
        var nbJours = DateTime.Today.Subtract(_localStore.InvGroup.StartDate).TotalDays;
        // nbJours counts days from the group start to today and may be fractional. The cast
        // truncates it: a start 9 days and 16 hours ago gives 9.
        InvGroupExpired = _localStore.InvGroup.Status == InvGroupStatus.Expired;
        // Admins and other users get different wording for the same status. Any status other than
        // Old or Expired gives no warning.
        InvGroupWarningText = _localStore.InvGroup.Status switch
        {
            InvGroupStatus.Old =>
                string.Format(IsAdmin ? BelvaLio.Properties.Resources.InvGroupTooOld1 : BelvaLio.Properties.Resources.InvGroupTooOld2, (int)nbJours),
            InvGroupStatus.Expired =>
                string.Format(IsAdmin ? BelvaLio.Properties.Resources.InvGroupExpired1 : BelvaLio.Properties.Resources.InvGroupExpired2, (int)nbJours),
            _ => null
        };
        InvGroupText = BelvaLio.Properties.Resources.Group + " " + FormatHelper.InvGroupText(_localStore.InvGroup.Id,
            _localStore.InvGroup.StartDate, _localStore.InvGroup.EndDate);
        // Example: an admin with no close pending has group creation offered only when the group's
        // status is not Normal.
        CanCreateGroup = IsAdmin && !IsClosing && _localStore.InvGroup.Status != InvGroupStatus.Normal;
    }
}
