namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Core;

/// <summary>
/// A view model that handles the Shell back button itself (wired by LinkViewModelBehavior).
/// </summary>
public interface IGoBackAware
{
    Task Return();
}
