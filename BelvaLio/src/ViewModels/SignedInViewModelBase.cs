using CommunityToolkit.Mvvm.DependencyInjection;
using SOLRELIO.GalreVik.Mobile.Common.Models;

namespace BelvaLio.ViewModels;

/// <summary>
/// Base of the screens shown once signed in (HomePage, CasierPage): the dossier name they show and
/// their sign-out menu.
/// </summary>
public abstract partial class SignedInViewModelBase(INavigationService navigationService,
    IPageDialogService pageDialogService,
    ILogger<ViewModelBase> logger) : ViewModelBase(navigationService, pageDialogService, logger)
{
    /// <summary>
    /// Name of the dossier the signed-in user works in.
    /// </summary>
    public string? DossierName => Ioc.Default.GetRequiredService<IMyAppContext>().Dossier?.Denomination;

    /// <summary>
    /// Forgets the saved password, so the next start does not sign in again silently, clears the
    /// session's store and goes back to the login page (the user name stays filled in).
    /// </summary>
    [RelayCommand]
    private async Task SignOut()
    {
        if (!CanNavigate) return;

        CanNavigate = false;
        try
        {
            Ioc.Default.GetRequiredService<AppSettings>().Password = null;
            Ioc.Default.GetRequiredService<LocalStore>().Reset();
            await NavigationService.Navigate2NewRootAsync("LoginPage");
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            Logger.LogError("An unexpected error occured: {ex}", ex);
        }
        finally
        {
            CanNavigate = true;
        }
    }
}
