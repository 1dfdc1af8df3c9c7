namespace SOLRELIO.GalreVik.Mobile.Common.Vmmv.Navigation;

public interface INavigationResult
{
    /// <summary>
    /// True once the navigation has completed; failures are thrown to the caller.
    /// </summary>
    bool Success { get; }
}

internal class NavigationResult(bool success) : INavigationResult
{
    public bool Success { get; } = success;
}
