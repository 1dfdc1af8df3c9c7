using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using SOLRELIO.GalreVik.Mobile.Common.Xamlib;

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

/// <summary>
/// Base of the page view models: title and message lines, busy flags, the CanNavigate re-entry
/// guard and the navigation callbacks that ViewModelLifecycleBehavior calls.
/// </summary>
public partial class ViewModelBase : ValidatableViewModelBase, IRunningAware, INavigationAware
{
    public ViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService,
        ILogger<ViewModelBase> logger)
    {
        NavigationService = navigationService;
        PageDialogService = pageDialogService;
        Logger = logger;
    }

    #region Services
    public INavigationService NavigationService { get; }

    public IPageDialogService PageDialogService { get; }

    protected ILogger<ViewModelBase> Logger { get; }
    #endregion Services

    #region Properties
    [ObservableProperty] private string _title;

    /// <summary>
    /// Warning or error line shown on the page.
    /// </summary>
    [ObservableProperty] private string _message;

    [ObservableProperty] private bool _isRefreshing;

    [ObservableProperty] private bool _isRunning;

    [ObservableProperty] private bool _isLongRunning;

    /// <summary>
    /// Re-entry guard of the commands that navigate or open dialogs. Starts true and is set back
    /// to true each time the page is navigated to.
    /// </summary>
    [ObservableProperty] private bool _canNavigate = true;
    #endregion Properties

    #region Navigation
    public virtual Task OnNavigatedTo(INavigationParameters parameters)
    {
        CanNavigate = true;
        return Task.CompletedTask;
    }

    public virtual Task OnNavigatedFrom(INavigationParameters parameters) => Task.CompletedTask;

    /// <summary>
    /// Called when the page disappears (covered by another page, popped, or the app goes to the
    /// background).
    /// </summary>
    public virtual Task Disappearing() => Task.CompletedTask;
    #endregion Navigation
}
