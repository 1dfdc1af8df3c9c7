/*
 * Handles sign-in through the shared login base class and decides what follows it: after a
 * successful login it replaces the navigation root with the home page, passing a "Start" flag that
 * makes the home view model reset its local store. It also adds a command that pushes the settings
 * page over the login page.
 */
using Microsoft.Extensions.Logging;
using SOLRELIO.GalreVik.Mobile.Common;
using SOLRELIO.GalreVik.Mobile.Common.ViewModels;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using BelvaLio.Models;
using BelvaLio.Views;

namespace BelvaLio.ViewModels
{
    public partial class LoginViewModel(INavigationService navigationService,
        IPageDialogService pageDialogService,
        AppSettings appSettings,
        ISignInService signInService,
        ILogger<LoginViewModel> logger,
        ILogger<LoginViewModelBase> loggerLoginBase) : LoginViewModelBase(navigationService, pageDialogService, appSettings,
        signInService, logger, loggerLoginBase)
    {
        protected override async Task<INavigationResult> NavigateToAppEntryPage()
        {
            // HomeViewModel tests only that the "Start" key exists, so the true value is never
            // read.
            var parameters = new NavigationParameters { { "Start", true } };
            return await NavigationService.Navigate2NewRootAsync(nameof(HomePage), parameters);
        }

        /// <summary>
        /// Opens the settings page (server address and dossier), pushed over the login page.
        /// </summary>
        [RelayCommand]
        private async Task AppSettingsPage()
        {
            // With no catch block, a navigation error reaches the caller, while the finally still
            // re-enables navigation.
            if (!CanNavigate) return;

            CanNavigate = false;
            try
            {
                await NavigationService.Navigate2Async("AppSettingsPage");
            }
            finally
            {
                CanNavigate = true;
            }
        }
    }
}
