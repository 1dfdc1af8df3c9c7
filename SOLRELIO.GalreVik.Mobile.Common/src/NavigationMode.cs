namespace SOLRELIO.GalreVik.Mobile.Common;

/// <summary>
/// How a page was reached, as stamped by the navigation service on the parameters it delivers
/// (read with <c>GetNavigationMode()</c>). Declared here rather than in Mvvm.Navigation, where it
/// would clash with Microsoft.Maui.ApplicationModel.NavigationMode.
/// </summary>
public enum NavigationMode
{
    /// <summary>
    /// The page was pushed or set as a new root.
    /// </summary>
    New,

    /// <summary>
    /// The page became visible again because the page above it was popped.
    /// </summary>
    Back
}
