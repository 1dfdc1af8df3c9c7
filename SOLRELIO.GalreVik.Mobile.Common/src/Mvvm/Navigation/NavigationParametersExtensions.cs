namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;

public static class NavigationParametersExtensions
{
    /// <summary>
    /// The mode the navigation service stamped on the parameters: New for a push or a new root,
    /// Back for a pop. Parameters the service never handled read as New.
    /// </summary>
    public static NavigationMode GetNavigationMode(this INavigationParameters parameters)
        => (parameters as NavigationParameters)?.NavigationMode ?? NavigationMode.New;
}
