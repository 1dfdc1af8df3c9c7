namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;

public interface INavigationService
{
    /// <summary>
    /// The parameters of the latest navigation, stamped with its mode; null before any navigation.
    /// The page lifecycle behavior hands them to the view models of the pages involved.
    /// </summary>
    INavigationParameters NavigationParameters { get; }

    /// <summary>
    /// Pushes the page registered under the route <paramref name="name"/>.
    /// </summary>
    Task<INavigationResult> Navigate2Async(string name, INavigationParameters parameters = null);

    /// <summary>
    /// Replaces the stack: the first segment of <paramref name="path"/> is a ShellContent route,
    /// the following segments are pushed on top of it. The parameters go to the last page.
    /// </summary>
    Task<INavigationResult> Navigate2NewRootAsync(string path, INavigationParameters parameters = null);

    /// <summary>
    /// Pops the current page; the parameters go to the page shown again.
    /// </summary>
    Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null);
}
