/*
 * Lets the user pick a locker from a list and sends the choice back to the previous page. On
 * navigation the list arrives either as a task under "Action", which is awaited, or as a ready
 * list under "Casiers". Either way it is kept as the unfiltered source and copied into the bound
 * Casiers collection. Filter rebuilds Casiers from that source, and selecting an item goes back
 * with it under "CasierKey". Failures in each step are shown in an alert and logged.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Properties;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Sys.Collections.ObjectModel;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using SOLRELIO.GalreVik.Mobile.Common.Xamlib;
using MapsterMapper;
using Microsoft.Extensions.Logging;
using System.Runtime.CompilerServices;

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels
{
    public partial class BrowseCasiersViewModel : ViewModelBase
    {
        /// <summary>
        /// Copied from the app settings each time Filter runs, so it keeps its default value until
        /// the first filter.
        /// </summary>
        [ObservableProperty]
        private int _infiniteListThreshold;
        private readonly AppSettings _appSettings;
        private readonly ILogger<BrowseCasiersViewModel> _logger;

        public RangeObservableCollection<CasierListItem> Casiers { get; }

        /// <summary>
        /// Unfiltered list from the last navigation; Filter always starts from this, so clearing or
        /// widening a search brings items back. Empty until a list is received.
        /// </summary>
        private IList<CasierListItem> _sourceCasiers = [];

        public BrowseCasiersViewModel(INavigationService navigationService,
            IPageDialogService dialogService,
            IProxy proxy,
            IMapper mapper,
            AppSettings appSettings,
            ILogger<BrowseCasiersViewModel> logger, 
            ILogger<ViewModelBase> viewModelBaseLogger) : base(navigationService, dialogService, viewModelBaseLogger)
        {
            Title = Resources.SelectLocker;
            Casiers = [];            
            _appSettings = appSettings;
            _logger = logger;
        }

        [RelayCommand]
        private async Task Filter(string search)
        {
            try
            {
                InfiniteListThreshold = _appSettings.InfiniteListThreshold;

                if (!string.IsNullOrEmpty(search))
                {
                    // Tokens are chained as successive Where clauses, so an item must match every
                    // token; each token may match either code, by case-insensitive prefix using
                    // the current culture. Example: "A1 B" keeps an item with stock code "a12" and
                    // locker code "B3".
                    var tokens = search.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var qry = _sourceCasiers.AsEnumerable();
                    foreach (var token in tokens)
                    {
                        qry = qry.Where(c => c.CodeStock.StartsWith(token.Trim(), true, null) ||
                            c.CodeCasier.StartsWith(token.Trim(), true, null));
                    }
                    Casiers.ReplaceRange([.. qry]);
                }
                else
                {
                    // An empty or null search restores the full source list.
                    Casiers.ReplaceRange(_sourceCasiers);
                }
            }
            catch (Exception ex)
            {
                await PageDialogService.DisplayAlertAsync(null, UserNotification.GetExceptionMessage(ex), Resources.Ok);
                _logger.LogCritical("An unexpected error happened: {ex}", ex);
            }

        }
        [RelayCommand]
        private async Task SelectCasier(CasierListItem selectedCasier)
        {
            try
            {
                // A null selection is ignored and the page stays open.
                if (selectedCasier != null)
                {
                    var p = new NavigationParameters();
                    p.Add("Source", "BrowseCasiersPage");
                    p.Add("CasierKey", selectedCasier);
                    await NavigationService.GoBackAsync(p);
                }
            }
            catch (Exception ex)
            {
                await PageDialogService.DisplayAlertAsync(null, UserNotification.GetExceptionMessage(ex), Resources.Ok);
                _logger.LogCritical("An unexpected error happened: {ex}", ex);
            }

        }

        public override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);
            try
            {
                // When both keys are present, "Action" wins and "Casiers" is not read.
                if (parameters.ContainsKey("Action"))
                {
                    // A missing task value throws here, which ends in the alert below with the
                    // list left unchanged.
                    var action = parameters.GetValue<Task<IList<CasierListItem>>>("Action")
                        ?? throw new NullReferenceException("action");
                    using (new RunningCursor(this, 500))
                    {
                        _sourceCasiers = await action;
                        Casiers.ReplaceRange(_sourceCasiers);
                    }
                }
                else if (parameters.ContainsKey("Casiers"))
                {
                    // A null list falls back to empty, which clears the display instead of
                    // failing.
                    var casiers = parameters.GetValue<IList<CasierListItem>>("Casiers") ?? [];
                    _sourceCasiers = casiers;
                    Casiers.ReplaceRange(casiers);
                }
            }
            catch (Exception ex)
            {
                await PageDialogService.DisplayAlertAsync(null, UserNotification.GetExceptionMessage(ex), Resources.Ok);
                _logger.LogCritical("An unexpected error happened: {ex}", ex);
            }
        }

    }
}
