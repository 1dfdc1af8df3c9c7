/*
 * Offers articles to pick from: either a list handed over on a New navigation, or a server search
 * that grows page by page through IBrowseArticlesBehavior. _isPaged decides whether LoadMore may
 * ask for more rows. Picking a row may run the controller's dialogs, then pops the page with the
 * result. Navigations back onto this page keep the list as it was.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SOLRELIO.GalreVik.Mobile.Common.Controllers;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Properties;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Sys.Collections.ObjectModel;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using SOLRELIO.GalreVik.Mobile.Common.Xamlib;
using Microsoft.Extensions.Logging;

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

/// <summary>
/// Article list to choose from. It shows the "Articles" it receives, or else searches the server
/// page by page. The chosen article goes back as "ArticleLot", after the variant and serial/lot
/// dialogs when "GetVentilSerLot" is true.
/// </summary>
public partial class BrowseArticlesViewModel : ViewModelBase
{
    private readonly IBrowseArticlesBehavior _browseBehavior;
    private readonly ArticleVentilController _artVentilController;
    private readonly AppSettings _appSettings;
    private readonly ILogger<BrowseArticlesViewModel> _logger;
    /// <summary>
    /// This is read from "GetVentilSerLot" on each New navigation; a missing key reads as false, so
    /// the article goes back without dialogs.
    /// </summary>
    private bool _getVentilSerLot;
    /// <summary>
    /// False while the list is the one received on navigation, which has no further pages.
    /// </summary>
    private bool _isPaged;

    [ObservableProperty] private string? _search;

    [ObservableProperty] private ArticleListItem? _selectedArticle;

    [ObservableProperty] private int _infiniteListThreshold;

    public RangeObservableCollection<ArticleListItem> Articles { get; }

    public BrowseArticlesViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
        IBrowseArticlesBehavior browseBehavior, ArticleVentilController artVentilController, AppSettings appSettings,
        ILogger<BrowseArticlesViewModel> logger, ILogger<ViewModelBase> viewModelBaseLogger)
        : base(navigationService, pageDialogService, viewModelBaseLogger)
    {
        _browseBehavior = browseBehavior;
        _artVentilController = artVentilController;
        _appSettings = appSettings;
        _logger = logger;
        Title = Resources.FindAnArticle;
        Articles = [];
    }

    [RelayCommand]
    private async Task SearchArticle()
    {
        Message = null;
        try
        {
            using (new RunningCursor(this, 500))
            {
                // GetList restarts the paging at row 0, and ReplaceRange swaps the whole list with
                // a single Reset notification.
                Articles.ReplaceRange(await _browseBehavior.GetList(Search, true));
                // This is set only after the rows arrive; if the search throws, the previous
                // paging state is kept.
                _isPaged = true;
            }
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
        }
    }

    [RelayCommand]
    private async Task LoadMore()
    {
        // The offset is the current row count. With a page size of 50, a first page of 50 rows
        // asks again from row 50; a reply of 20 rows marks the search complete, and later calls
        // stop here.
        if (!_isPaged || _browseBehavior.IsComplete) return;
        try
        {
            // Rows are added one at a time, so each raises its own Add notification rather than a
            // Reset.
            foreach (var item in await _browseBehavior.GetMore(Articles.Count))
                Articles.Add(item);
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
        }
    }

    [RelayCommand]
    private async Task SelectArticle()
    {
        // The article is captured before the awaits, so a selection change during the dialogs
        // cannot swap it.
        var article = SelectedArticle;
        if (article == null || !CanNavigate) return;
        CanNavigate = false;
        Message = null;
        try
        {
            IArtIdRefVentilLot? artLot = _getVentilSerLot
                ? await _artVentilController.GetArtLotDialogs(article, null, false)
                : new ArtIdRefVentilLot { IdArticle = article.IdArticle, RefArticle = article.RefArticle };
            if (artLot == null)
            {
                // A cancelled dialog leaves the list open; clearing the selection lets the same
                // row be chosen again.
                SelectedArticle = null;
                CanNavigate = true;
                return;
            }

            // GoBackAsync hands these to the page shown again, stamped with mode Back.
            var p = new NavigationParameters
            {
                { "Source", "BrowseArticlesPage" },
                { "ArticleLot", artLot }
            };
            await NavigationService.GoBackAsync(p);
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
            // Clearing the selection and restoring CanNavigate lets the user retry the same row
            // after an error.
            SelectedArticle = null;
            CanNavigate = true;
        }
    }

    public override async Task OnNavigatedTo(INavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        // Coming back onto this page keeps the list, the search text and the flags untouched.
        if (parameters.GetNavigationMode() != NavigationMode.New) return;
        Message = null;
        InfiniteListThreshold = _appSettings.InfiniteListThreshold;
        _getVentilSerLot = parameters.GetValue<bool>("GetVentilSerLot");
        // The scanned code that gave several articles stays visible in the search entry.
        Search = parameters.GetValue<string?>("CustomData");
        if (parameters.ContainsKey("Articles"))
        {
            // A key present with a null value reads as null and gives an empty, unpaged list.
            Articles.ReplaceRange(parameters.GetValue<IList<ArticleListItem>>("Articles") ?? []);
            _isPaged = false;
        }
        else
        {
            // Without a received list, the search runs at once with the CustomData text, which may
            // be null.
            await SearchArticle();
        }
    }
}
