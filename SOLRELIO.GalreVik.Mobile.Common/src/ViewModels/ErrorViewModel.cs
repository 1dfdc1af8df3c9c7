/*
 * Shows an error page: on navigation it copies any "Message" parameter into the bound error text.
 * Its command opens a downloads page in the external browser and turns a launch failure into a
 * user message rather than letting it propagate.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using SOLRELIO.GalreVik.Mobile.Common.Xamlib;
using Microsoft.Extensions.Logging;

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

public partial class ErrorViewModel : ViewModelBase
{
    public ErrorViewModel(INavigationService navigationService, IPageDialogService dialogService,
        ILogger<ViewModelBase> viewModelBaseLogger) : base(navigationService, dialogService, viewModelBaseLogger)
    {
        Title = Properties.Resources.AppTitle;
    }

    public override async Task OnNavigatedTo(INavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        // When the parameter is absent, ErrorText is left as it was, so an earlier message stays
        // visible.
        if (parameters.TryGetValue("Message", out string message)) ErrorText = message;
    }

    [ObservableProperty] private string _errorText;

    [RelayCommand]
    private async Task BrowseToDownloads()
    {
        try
        {
            var uri = new Uri("https://downloads.example/mobile-download/");
            await Browser.OpenAsync(uri, BrowserLaunchMode.External);
        }
        catch (Exception exception)
        {
            Message = UserNotification.GetExceptionMessage(exception);
        }
    }
}
