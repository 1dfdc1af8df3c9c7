namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;

/// <summary>
/// Implemented by view models that want the page's NavigatedTo/NavigatedFrom, with the parameters
/// of the navigation (see ViewModelLifecycleBehavior).
/// </summary>
public interface INavigationAware
{
    Task OnNavigatedTo(INavigationParameters parameters);

    Task OnNavigatedFrom(INavigationParameters parameters);
}
