namespace BelvaLio.ViewModels;

/// <summary>
/// First screen: checks the server and the app version, then signs the saved user in again and
/// opens HomePage, or opens LoginPage; a version the server refuses opens ErrorPage.
/// </summary>
public partial class StartViewModel : ViewModelBase
{
    private readonly ISignInService _signInService;
    private readonly ILogger<StartViewModel> _logger;

    public StartViewModel(INavigationService navigationService,
                          IPageDialogService pageDialogService,
                          ISignInService signInService,
                          ILogger<StartViewModel> logger,
                          ILogger<ViewModelBase> loggerViewModelBase) : base(navigationService, pageDialogService, loggerViewModelBase)
    {
        _signInService = signInService;
        _logger = logger;
        Title = BelvaLio.Properties.Resources.AppTitle;
    }

    public override async Task OnNavigatedTo(INavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        Message = null;
        try
        {
            ServerAccessResult access;
            var signedIn = false;
            using (new RunningCursor(this))
            {
                access = await _signInService.ValidateEndPointUrl();
                if (access.IsValid)
                    signedIn = await _signInService.TryResignInAsync();
            }

            switch (access.Status)
            {
                case ServerAccessStatus.Valid when signedIn:
                    // Same entry as after a sign-in on LoginPage: "Start" resets the session's store.
                    await NavigationService.Navigate2NewRootAsync("HomePage", new NavigationParameters { { "Start", true } });
                    break;
                case ServerAccessStatus.Valid:
                    await NavigationService.Navigate2NewRootAsync("LoginPage");
                    break;
                case ServerAccessStatus.BadVersion:
                    // ErrorPage is a pushed route, not a ShellContent, so it goes over this page.
                    await NavigationService.Navigate2Async("ErrorPage", new NavigationParameters { { "Message", access.Message } });
                    break;
                default:
                    await NavigationService.Navigate2NewRootAsync("LoginPage", new NavigationParameters { { "Message", access.Message } });
                    break;
            }
        }
        catch (Exception ex)
        {
            // A failed silent sign-in leaves the user on LoginPage with the reason.
            _logger.LogError("An unexpected error occured: {ex}", ex);
            await NavigationService.Navigate2NewRootAsync("LoginPage", new NavigationParameters { { "Message", UserNotification.GetExceptionMessage(ex) } });
        }
    }
}
