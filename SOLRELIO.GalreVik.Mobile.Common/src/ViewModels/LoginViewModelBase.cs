/*
 * Drives a sign-in page for derived apps. On navigation it loads the saved user name and password
 * from settings, and the sign-in command checks the credentials through the sign-in service. On
 * success it hands off to the subclass's entry page. A saved password is swapped for a fixed
 * placeholder in the bound field while the real value is kept privately. CanNavigate guards
 * against repeated taps starting overlapping sign-ins.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SOLRELIO.GalreVik.Mobile.Common.Properties;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using SOLRELIO.GalreVik.Mobile.Common.Xamlib;
using Microsoft.Extensions.Logging;

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

public abstract partial class LoginViewModelBase : ViewModelBase
{
    private const string _dummyPassword = "[solreLio_duMmy_pWd]";

    public LoginViewModelBase(INavigationService navigationService, IPageDialogService dialogService,
        AppSettings appSettings, ISignInService signInService, ILogger<LoginViewModelBase> logger,
        ILogger<ViewModelBase> viewModelBaseLogger) : base(navigationService, dialogService, viewModelBaseLogger)
    {
        _appSettings = appSettings;
        _signInService = signInService;
        _logger = logger;
        Title = Resources.Identification;
    }

    [RelayCommand]
    private async Task SignIn()
    {
        if (!CanNavigate)
        {
            return;
        }

        // Cleared before the attempt and restored only on failure or exception. On success it
        // stays false, blocking further sign-ins while navigation proceeds.
        CanNavigate = false;
        Message = null;
        try
        {
            using (new RunningCursor(this, 500))
            {
                // If the field still holds the placeholder, the saved password is sent. If the
                // user typed anything else, the typed value is sent instead.
                string realPassword = _realPassword != null && Password == _dummyPassword
                    ? _realPassword
                    : Password;
                if (await _signInService.TrySignInAsync(UserName, realPassword))
                {
                    await NavigateToAppEntryPage();
                }
                else
                {
                    Message = Resources.SignInFailed;
                    CanNavigate = true;
                }
            }
        }
        catch (Exception generalException)
        {
            Message = UserNotification.GetExceptionMessage(generalException);
            _logger.LogCritical("An unexpected error happened: {ex}", generalException);
            CanNavigate = true;
        }
    }

    protected abstract Task<INavigationResult> NavigateToAppEntryPage();

    public override async Task OnNavigatedTo(INavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        Message = null;
        if (parameters.ContainsKey("Message"))
        {
            Message = parameters.GetValue<string>("Message");
        }

        try
        {
            UserName = _appSettings.UserName;
            Password = _appSettings.Password;
            if (Password != null)
            {
                // The real value stays only in this private field so the view never displays the
                // saved password.
                _realPassword = Password;
                Password = _dummyPassword;
            }
        }
        catch (Exception generalException)
        {
            Message = UserNotification.GetExceptionMessage(generalException);
            _logger.LogCritical("An unexpected error happened: {ex}", generalException);
        }
    }

    private readonly AppSettings _appSettings;
    private readonly ISignInService _signInService;
    private readonly ILogger<LoginViewModelBase> _logger;
    private string _realPassword;

    [ObservableProperty] private string _userName;

    [ObservableProperty] private string _password;
}
