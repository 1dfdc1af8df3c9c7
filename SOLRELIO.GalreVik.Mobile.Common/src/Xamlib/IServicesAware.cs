namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib;

/// <summary>
/// Implemented by the application to expose its service provider (the one the view models and
/// pages are resolved from).
/// </summary>
public interface IServicesAware
{
    IServiceProvider Services { get; }
}
