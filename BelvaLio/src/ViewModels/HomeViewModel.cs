/*
 * Drives the inventory home screen: it loads the latest inventory group and position statistics
 * through the proxy, then turns them into bindable text, flags and counters. Every load runs
 * LoadData and then MapData, because MapData reads the group that LoadData stores in the local
 * store and the stats it keeps in a field. The create-group, start and help commands share the
 * base CanNavigate flag, so only one of them runs at a time. Arriving with a "Start" parameter
 * first clears the local store.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Mapster;
using MapsterMapper;
using Microsoft.Extensions.Logging;
using SOLRELIO.GalreVik.Mobile.Common;
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;
using SOLRELIO.GalreVik.Mobile.Common.ViewModels;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using SOLRELIO.GalreVik.Mobile.Common.Xamlib;
using BelvaLio.Models;
using SOLRELIO.GalreVik.Mobile.Common.Properties;
using BelvaLio.Properties;
using BelvaLio.Views;
using System.Diagnostics.CodeAnalysis;

namespace BelvaLio.ViewModels
{
    public partial class HomeViewModel : SignedInViewModelBase
    {
        /// <summary>
        /// Shared store that holds the current inventory group and the closing state across pages.
        /// </summary>
        private readonly LocalStore _localStore;
        private readonly IMyAppContext _appContext;
        private readonly Proxy _proxy;
        private readonly IMapper _mapper;
        private readonly ILogger<HomeViewModel> _logger;

        public HomeViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            LocalStore localStore,
            IMyAppContext appContext,
            IProxy proxy,
            IMapper mapper,
            ILogger<HomeViewModel> logger,
            ILogger<ViewModelBase> loggerViewModelBase)
            : base(navigationService, pageDialogService, loggerViewModelBase)
        {
            _localStore = localStore;
            _appContext = appContext;
            // The injected IProxy must be a Proxy instance, because any other implementation
            // throws InvalidCastException here.
            _proxy = (Proxy)proxy;
            _mapper = mapper;
            _logger = logger;
            Title = BelvaLio.Properties.Resources.Inventory;
        }

        /// <summary>
        /// A change re-evaluates CreateGroupCommand, which needs IsAdmin to be true and IsClosing
        /// to be false.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(CreateGroupCommand))]
        private bool _isAdmin;
        [ObservableProperty]
        private bool _useCodeStock;
        /// <summary>
        /// A change re-evaluates StartCommand, so an expired group disables Start.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(StartCommand))]
        private bool _invGroupExpired;
        [ObservableProperty]
        private bool _canCreateGroup;

        [ObservableProperty]
        private string _invGroupText;

        [ObservableProperty]
        private string _invGroupWarningText;

        /// <summary>
        /// Also re-evaluated by CreateGroupCommand, so a closing locker disables group creation.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(CreateGroupCommand))]
        private bool _isClosing;
        [ObservableProperty]
        private string _closedText;

        /// <summary>
        /// These counters and progress fields are not assigned anywhere in this class, so they can
        /// only be filled by the mapping in MapData.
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
        /// Last statistics read by LoadData, kept so that MapData can map them onto this instance.
        /// </summary>
        private InventPosStats _posStats;

        [RelayCommand]
        private async Task ProgressHelp()
        {
            // The guard and the finally reset keep a second tap from opening another dialog while
            // one is still showing.
            if (!CanNavigate)
                return;

            CanNavigate = false;
            try
            {
                await PageDialogService.DisplayAlertAsync("", BelvaLio.Properties.Resources.ProgressHelpText, SOLRELIO.GalreVik.Mobile.Common.Properties.Resources.Ok);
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

        private bool CanExecuteCreateGroupCommand()
        {
            // This ignores the group status, whereas CanCreateGroup also requires a status other
            // than Normal.
            return IsAdmin && !IsClosing;
        }

        [RelayCommand(CanExecute = nameof(CanExecuteCreateGroupCommand))]
        private async Task CreateGroup()
        {
            if (!CanNavigate) return;

            CanNavigate = false;
            Message = null;
            try
            {
                // Only a Yes answer continues; after a No, the finally block just re-enables
                // navigation.
                if (await PageDialogService.DisplayAlertAsync(string.Empty,
                        BelvaLio.Properties.Resources.QstCreateGroup, SOLRELIO.GalreVik.Mobile.Common.Properties.Resources.Yes, SOLRELIO.GalreVik.Mobile.Common.Properties.Resources.No))
                {
                    using (new RunningCursor(this))
                    {
                        await _proxy.CreateInvGroupAsync();
                        // The group is reloaded so that the dialog below shows the Id of the newly
                        // created group rather than the previous one.
                        await LoadData();
                        MapData();
                    }
                    // Shown after the using block ends, so the running cursor is already disposed
                    // while the user reads this.
                    await PageDialogService.DisplayAlertAsync(string.Empty, string.Format(BelvaLio.Properties.Resources.GroupCreated, _localStore.InvGroup.Id), SOLRELIO.GalreVik.Mobile.Common.Properties.Resources.Ok);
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

        private bool CanExecuteStartCommand()
        {
            return !InvGroupExpired;
        }

        [RelayCommand(CanExecute = nameof(CanExecuteStartCommand))]
        private async Task Start()
        {
            if (!CanNavigate) return;

            CanNavigate = false;
            Message = null;
            try
            {
                await NavigationService.Navigate2Async(nameof(CasierPage));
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
            // Unlike the other commands this one has no CanNavigate guard, and it clears
            // IsRefreshing on both the success and the failure path so the pull-to-refresh
            // indicator stops.
            Message = null;
            try
            {
                await LoadData();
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

        public override async Task OnNavigatedTo(INavigationParameters parameters)
        {
            // Called outside the try block, so an exception from the base class reaches the caller
            // instead of becoming a Message.
            await base.OnNavigatedTo(parameters);
            try
            {
                using (new RunningCursor(this))
                {                    
                    // IsAdmin must be set before MapData, because the warning wording and
                    // CanCreateGroup depend on it.
                    IsAdmin = _appContext.IsAdmin;
                    UseCodeStock = _appContext.Dossier.UseCodeStock;
                    Message = null;
                    // Only the presence of the key is checked, not its value; LoginViewModel
                    // passes it after sign-in.
                    if (parameters.ContainsKey("Start"))
                    {
                        _localStore.Reset();
                        if (!UseCodeStock)
                            _localStore.StockCasier = new InventStockCasierStats();
                    }

                    await LoadData();
                    MapData();
                }
            }
            catch (Exception ex)
            {
                Message = UserNotification.GetExceptionMessage(ex);
                _logger.LogError("An unexpected error occured: {ex}", ex);
            }
        }

        private async Task LoadData()
        {
            _localStore.InvGroup = await _proxy.GetLastInvGroupAsync();
            _posStats = await _proxy.GetStatsAsync();
        }

        private void MapData()
        {
            // Days since the group started, for example 9.75 when StartDate is 18:00 ten days
            // before today; the (int) casts below truncate that to 9.
            var nbJours = DateTime.Today.Subtract(_localStore.InvGroup.StartDate).TotalDays;
            InvGroupExpired = _localStore.InvGroup.Status == InvGroupStatus.Expired;
            // An admin and a non-admin get different message texts for Old and Expired, and Normal
            // or any other status clears the warning.
            InvGroupWarningText = _localStore.InvGroup.Status switch
            {
                InvGroupStatus.Normal => null,
                InvGroupStatus.Old => 
                    string.Format(IsAdmin ? BelvaLio.Properties.Resources.InvGroupTooOld1 :  BelvaLio.Properties.Resources.InvGroupTooOld2, (int)nbJours),
                InvGroupStatus.Expired => 
                    string.Format(IsAdmin ? BelvaLio.Properties.Resources.InvGroupExpired1 :  BelvaLio.Properties.Resources.InvGroupExpired2, (int)nbJours),
                _ => null
            };
            InvGroupText = BelvaLio.Properties.Resources.Group + " " + FormatHelper.InvGroupText(_localStore.InvGroup.Id,
                _localStore.InvGroup.StartDate, _localStore.InvGroup.EndDate);
            // Maps into this existing instance, which fills its matching properties from the
            // stats.
            _mapper.Map(_posStats, this);

            IsClosing = _localStore.IsClosing;
            ClosedText = IsClosing ? BelvaLio.Properties.Resources.LockerIsClosing : null;
            // The button shows only to an admin, when the locker is not closing and the group is
            // Old or Expired.
            CanCreateGroup = IsAdmin && !IsClosing && _localStore.InvGroup.Status != InvGroupStatus.Normal;
        }
    }
}
