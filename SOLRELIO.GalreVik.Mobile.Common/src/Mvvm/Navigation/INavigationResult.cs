namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;

/// <summary>
/// Result of a navigation; no caller reads it, failures are thrown to the caller.
/// </summary>
public interface INavigationResult;

internal class NavigationResult : INavigationResult;
