namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;

public class NavigationParameters : ParametersBase, INavigationParameters
{
    /// <summary>
    /// Set by the navigation service when it navigates with these parameters; read through
    /// <see cref="NavigationParametersExtensions.GetNavigationMode"/>.
    /// </summary>
    internal NavigationMode NavigationMode { get; set; } = NavigationMode.New;
}
