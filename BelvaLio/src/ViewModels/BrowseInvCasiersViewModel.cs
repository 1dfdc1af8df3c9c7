using CommonResources = SOLRELIO.GalreVik.Mobile.Common.Properties.Resources;

namespace BelvaLio.ViewModels;

/// <summary>
/// List of the lockers with their counting progress, to pick the one to count. The picked locker
/// goes back to the previous page as "CasierKey", with "Source" = "BrowseInvCasiersPage".
/// </summary>
public partial class BrowseInvCasiersViewModel : ViewModelBase
{
    private readonly Proxy _proxy;
    private readonly AppSettings _appSettings;
    private readonly ILogger<BrowseInvCasiersViewModel> _logger;

    /// <summary>
    /// Every locker the server sent, closed ones included.
    /// </summary>
    private IList<InventStockCasierListItem> _source = [];

    /// <summary>
    /// The lockers passing the filter; Casiers shows them a page at a time.
    /// </summary>
    private List<InventStockCasierListItem> _filtered = [];

    public RangeObservableCollection<InventStockCasierListItem> Casiers { get; }

    /// <summary>
    /// Words each matching the start of the stock or locker code, case ignored.
    /// </summary>
    [ObservableProperty]
    private string? _search;

    /// <summary>
    /// Shows the lockers with nothing to count and nothing counted.
    /// </summary>
    [ObservableProperty]
    private bool _withEmpties;

    /// <summary>
    /// Shows the closed lockers (they can be picked to be reopened).
    /// </summary>
    [ObservableProperty]
    private bool _withCloseds;

    [ObservableProperty]
    private InventStockCasierListItem? _selectedItem;

    public BrowseInvCasiersViewModel(INavigationService navigationService,
                                     IPageDialogService pageDialogService,
                                     IProxy proxy,
                                     AppSettings appSettings,
                                     ILogger<BrowseInvCasiersViewModel> logger,
                                     ILogger<ViewModelBase> loggerViewModelBase) : base(navigationService, pageDialogService, loggerViewModelBase)
    {
        _proxy = (Proxy)proxy;
        _appSettings = appSettings;
        _logger = logger;
        Title = CommonResources.SelectLocker;
        Casiers = new();
    }

    partial void OnSearchChanged(string? value) => ApplyFilter();

    partial void OnWithEmptiesChanged(bool value) => ApplyFilter();

    partial void OnWithClosedsChanged(bool value) => ApplyFilter();

    [RelayCommand]
    private async Task SelectCasier()
    {
        if (SelectedItem == null || !CanNavigate)
            return;

        CanNavigate = false;
        try
        {
            await NavigationService.GoBackAsync(new NavigationParameters
            {
                { "Source", "BrowseInvCasiersPage" },
                { "CasierKey", SelectedItem }
            });
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
            CanNavigate = true;
        }
    }

    /// <summary>
    /// The server sends the whole list; the next page of it is added when the end of the list
    /// comes into view.
    /// </summary>
    [RelayCommand]
    private void LoadNextItems()
    {
        foreach (var casier in _filtered.Skip(Casiers.Count).Take(_appSettings.InfiniteListPageSize))
            Casiers.Add(casier);
    }

    public override async Task OnNavigatedTo(INavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        Message = null;
        try
        {
            using (new RunningCursor(this, 500))
            {
                _source = await _proxy.GetStockCasiersListAsync();
                ApplyFilter();
            }
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogError("An unexpected error occured: {ex}", ex);
        }
    }

    private void ApplyFilter()
    {
        var qry = _source.Where(c => (WithEmpties || c.ArtLotsTot != 0) && (WithCloseds || !c.IsClosed));
        foreach (var token in (Search ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries))
            qry = qry.Where(c => (c.CodeStock ?? string.Empty).StartsWith(token, StringComparison.OrdinalIgnoreCase) ||
                                 (c.CodeCasier ?? string.Empty).StartsWith(token, StringComparison.OrdinalIgnoreCase));

        _filtered = qry.ToList();
        Casiers.ReplaceRange(_filtered.Take(_appSettings.InfiniteListPageSize).ToList());
    }
}
