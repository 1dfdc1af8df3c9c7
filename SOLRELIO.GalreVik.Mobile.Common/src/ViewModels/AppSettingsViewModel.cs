/*
 * Lets the user edit the server address and dossier name held by the AppSettings singleton. Each
 * arrival on the page reloads both fields from it. Save writes them back trimmed, then pops the
 * page. A failure shows its message and lets the user try again.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SOLRELIO.GalreVik.Mobile.Common.Properties;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using SOLRELIO.GalreVik.Mobile.Common.Xamlib;
using Microsoft.Extensions.Logging;

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

/// <summary>
/// Edits the server address and the dossier name kept in AppSettings; saving goes back to the
/// previous page.
/// </summary>
public partial class AppSettingsViewModel : ViewModelBase
{
    private readonly AppSettings _appSettings;
    private readonly ILogger<AppSettingsViewModel> _logger;

    [ObservableProperty] private string? _apiEndPointUrl;

    [ObservableProperty] private string? _apiDossierName;

    public AppSettingsViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
        AppSettings appSettings, ILogger<AppSettingsViewModel> logger, ILogger<ViewModelBase> viewModelBaseLogger)
        : base(navigationService, pageDialogService, viewModelBaseLogger)
    {
        _appSettings = appSettings;
        _logger = logger;
        Title = Resources.Settings;
    }

    /// <summary>
    /// There is no navigation-mode check, so returning to this page from one above also reloads the
    /// fields and drops unsaved edits.
    /// </summary>
    public override async Task OnNavigatedTo(INavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        Message = null;
        ApiEndPointUrl = _appSettings.ApiEndPointUrl;
        ApiDossierName = _appSettings.ApiDossierName;
    }

    [RelayCommand]
    private async Task Save()
    {
        // This guards against a second tap while the save and pop run. It stays false after a
        // successful pop because the page is left, and is restored only on failure.
        if (!CanNavigate) return;
        CanNavigate = false;
        Message = null;
        try
        {
            // A null field stays null; only surrounding whitespace is removed.
            _appSettings.ApiEndPointUrl = ApiEndPointUrl?.Trim();
            _appSettings.ApiDossierName = ApiDossierName?.Trim();
            await NavigationService.GoBackAsync();
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
            CanNavigate = true;
        }
    }
}
