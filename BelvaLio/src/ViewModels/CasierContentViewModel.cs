/*
 * Shows the article lots held in one stock casier, lets the user narrow them by search text, and
 * offers two exits: pick a lot to return to the previous page, or confirm closing the casier.
 * OnNavigatedTo reloads the local store and copies the stock and casier codes from it. It then
 * runs LoadData, which fetches the lots through the proxy into a cached source list, sets the
 * status flags and calls ApplyFilter to fill the bound ArtStocks collection. Later search edits
 * only refilter that cache without fetching again. CanNavigate is shared by both commands, so only
 * one navigation runs at a time.
 */
using SOLRELIO.GalreVik.Mobile.Common.Properties;

namespace BelvaLio.ViewModels;

public partial class CasierContentViewModel : ViewModelBase
{
    /// <summary>
    /// Each change runs OnSearchChanged, which refilters the cached lots at once.
    /// </summary>
    [ObservableProperty]
    private string _search;

    /// <summary>
    /// While true, CloseLockerCommand cannot execute.
    /// </summary>
    [NotifyCanExecuteChangedFor(nameof(CloseLockerCommand))]
    [ObservableProperty]
    private bool _invGroupExpired;

    /// <summary>
    /// Either this flag or IsClosed being true disables both the select and close commands.
    /// </summary>
    [NotifyCanExecuteChangedFor(nameof(SelectArticleCommand))]
    [NotifyCanExecuteChangedFor(nameof(CloseLockerCommand))]
    [NotifyPropertyChangedFor(nameof(IsClosingOrClosed))]
    [ObservableProperty]
    private bool _isClosing;

    [NotifyCanExecuteChangedFor(nameof(SelectArticleCommand))]
    [NotifyCanExecuteChangedFor(nameof(CloseLockerCommand))]
    [NotifyPropertyChangedFor(nameof(IsClosingOrClosed))]
    [ObservableProperty]
    private bool _isClosed;

    /// <summary>
    /// Stays null when the casier is neither closed nor closing.
    /// </summary>
    [ObservableProperty]
    private string _statusText;

    /// <summary>
    /// Computed; its change notification and the commands stay current through the attributes
    /// on IsClosing and IsClosed.
    /// </summary>
    public bool IsClosingOrClosed => IsClosing || IsClosed;

    [ObservableProperty]
    private string _codeStock;
    
    [ObservableProperty]
    private string _codeCasier;

    private readonly LocalStore _localStore;
    private readonly IRepo _repo;
    /// <summary>
    /// The cast throws InvalidCastException if the injected IProxy is not a Proxy.
    /// </summary>
    private readonly Proxy _proxy;
    private readonly ILogger<CasierContentViewModel> _logger;

    /// <summary>
    /// Holds the unfiltered result of the last fetch, so ApplyFilter can rerun for every keystroke
    /// without a network call.
    /// </summary>
    private IList<ArtLotStockListItem> _artStocksSource = new List<ArtLotStockListItem>();
    public RangeObservableCollection<ArtLotStockListItem> ArtStocks { get; set; } = new();

    public CasierContentViewModel(INavigationService navigationService,
                                  IPageDialogService pageDialogService,
                                  LocalStore localStore,
                                  IRepo repo,
                                  IProxy proxy,
                                  ILogger<CasierContentViewModel> logger,
                                  ILogger<ViewModelBase> loggerViewModelBase) : base(navigationService, pageDialogService, loggerViewModelBase)
    {
        Title = Resources.SelectLocker;
        _localStore = localStore;
        _repo = repo;
        _proxy = (Proxy)proxy;
        _logger = logger;
    }

    partial void OnSearchChanged(string value)
    {
        ExecuteFilterCommand();
    }

    /// <summary>
    /// Being async void, it must catch its own exceptions, which are logged and then shown in an
    /// alert.
    /// </summary>
    private async void ExecuteFilterCommand()
    {
        try
        {
            ApplyFilter();
        }
        catch (Exception ex)
        {
            _logger.LogError("An unexpected error occured: {ex}", ex);

            await PageDialogService.DisplayAlertAsync(null, UserNotification.GetExceptionMessage(ex), Resources.Ok);
        }
    }

    /// <summary>
    /// The selected item is not inspected; only the casier state decides.
    /// </summary>
    private bool CanExecuteSelectArticleCommand(ArtLotStockListItem arg) => !IsClosingOrClosed;

    [RelayCommand(CanExecute = nameof(CanExecuteSelectArticleCommand))]
    private async Task SelectArticle(ArtLotStockListItem selectedArtStock)
    {
        // Ignores taps while another navigation is in progress.
        if (!CanNavigate)
            return;

        CanNavigate = false;

        Message = null;

        try
        {
            NavigationParameters parameters = new NavigationParameters
            {
                {"Source", "CasierContentPage"},
                {"ArticleLot", selectedArtStock}
            };
            // Sends the chosen lot back to the previous page, tagged with Source so that page can
            // tell where it came from.
            await NavigationService.GoBackAsync(parameters);
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
        finally
        {
            // Runs after success or failure, so selection is never left blocked.
            CanNavigate = true;
        }
    }

    private bool CanExecuteCloseLockerCommand() => !InvGroupExpired && !IsClosingOrClosed;

    [RelayCommand(CanExecute = nameof(CanExecuteCloseLockerCommand))]
    private async Task CloseLocker()
    {
        if (!CanNavigate)
            return;

        CanNavigate = false;

        Message = null;

        try
        {
            // The dialog returns true only for the Yes button; on No, navigation is simply
            // re-enabled.
            if (await PageDialogService.DisplayAlertAsync(string.Empty,
                BelvaLio.Properties.Resources.QstCloseLocker,
                Resources.Yes,
                Resources.No))
            {
                NavigationParameters parameters = new NavigationParameters
                {
                    {"Source", "CasierContentPage"},
                    {"Action", "CloseLocker"}
                };
                // Replaces the stack with CasierPage and asks it to close the casier; CanNavigate
                // is not reset on this path.
                await NavigationService.Navigate2NewRootAsync("HomePage/CasierPage", parameters);
            }
            else
                CanNavigate = true;
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
            CanNavigate = true;
        }
    }

    [RelayCommand]
    private async Task Refresh()
    {
        Message = null;

        try
        {
            await LoadData();
            // IsRefreshing is cleared on both paths so the refresh indicator always stops.
            IsRefreshing = false;
        }
        catch (Exception ex)
        {
            IsRefreshing = false;
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
    }

    public override Task OnNavigatedFrom(INavigationParameters parameters)
    {
        return base.OnNavigatedFrom(parameters);
    }

    public override async Task OnNavigatedTo(INavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        try
        {
            using (new RunningCursor(this, 500))
            {
                // The store must be reloaded before reading the codes, because LoadData queries
                // with CodeStock and CodeCasier.
                await _repo.ReloadStoreAsync();

                CodeStock = _localStore.StockCasier.CodeStock;
                CodeCasier = _localStore.StockCasier.CodeCasier;

                await LoadData();
            }
        }
        catch (Exception ex)
        {
            await PageDialogService.DisplayAlertAsync(null, UserNotification.GetExceptionMessage(ex), Resources.Ok);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
    }

    private async Task LoadData()
    {
        Title = FormatHelper.CasierText(CodeStock, CodeCasier);

        _artStocksSource = await _proxy.GetStockCasierContentAsync(CodeStock, CodeCasier);

        InvGroupExpired = _localStore.InvGroup.Status == InvGroupStatus.Expired;

        IsClosing = _localStore.IsClosing;

        IsClosed = _localStore.StockCasier.IsClosed;

        // Closed takes precedence over closing when both flags are set.
        StatusText = IsClosed ? Properties.Resources.LockerIsClosed : IsClosing ? Properties.Resources.LockerIsClosing : null;

        // Reapplies the current search, so a refresh keeps the user's filter.
        ApplyFilter();
    }

    private void ApplyFilter()
    {
        // An empty search shows the whole source list unfiltered. ApplyFilter can run from
        // OnSearchChanged before LoadData has filled _artStocksSource, which is then empty.
        if (string.IsNullOrEmpty(Search))
            ArtStocks.ReplaceRange(_artStocksSource);
        else
        {
            // The tokens are ANDed together: for "vis 12", an item must match both "vis" and "12".
            var tokens = Search.Split(' ', StringSplitOptions.RemoveEmptyEntries);

            var search = _artStocksSource.AsQueryable();

            foreach (var token in tokens)
            {
                var formatedToken = token.Trim();

                // RefArticle may match anywhere, but the leading space makes Libelle match only at
                // a word start. For token "ou", " vis ouverte" matches while " boulon" does not.
                search = search.Where(ak => ak.RefArticle.Contains(formatedToken, StringComparison.OrdinalIgnoreCase) ||
                                           $" {ak.Libelle}".Contains($" {formatedToken}", StringComparison.OrdinalIgnoreCase));
            }

            var items = new List<ArtLotStockListItem>();
            // Evaluates the query once into a list before it replaces the bound collection's
            // contents.
            items.AddRange(search);
            ArtStocks.ReplaceRange(new FilterRangeList<ArtLotStockListItem>(items));
        }
    }
}
