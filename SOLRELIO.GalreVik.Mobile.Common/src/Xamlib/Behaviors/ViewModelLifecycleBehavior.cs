/*
 * Relays three ContentPage events to the page's binding context. Handlers are added on attach and
 * removed on detach. The binding context is read when each event fires, so a view model set after
 * attachment is still reached. NavigatedTo and NavigatedFrom need INavigationAware and receive the
 * parameters the navigation service holds at that moment; Disappearing reaches only ViewModelBase
 * instances.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using SOLRELIO.GalreVik.Mobile.Common.ViewModels;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using INavigationService = SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation.INavigationService;
using NavigationParameters = SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation.NavigationParameters;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Behaviors;

/// <summary>
/// Forwards the page's NavigatedTo, NavigatedFrom and Disappearing to its view model, with the
/// parameters the navigation service holds.
/// </summary>
public class ViewModelLifecycleBehavior : Behavior<ContentPage>
{
    private INavigationService _navigationService;

    public ViewModelLifecycleBehavior()
    {
        // The service comes from the Ioc.Default container when the behavior is built, so that
        // container must be configured before any page using this behavior is created.
        _navigationService = Ioc.Default.GetRequiredService<INavigationService>();
    }

    protected override void OnAttachedTo(ContentPage bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.NavigatedTo += OnPageNavigatedTo;
        bindable.NavigatedFrom += OnPageNavigatedFrom;
        bindable.Disappearing += OnPageDisappearing;
    }

    protected override void OnDetachingFrom(ContentPage bindable)
    {
        // Removing the same handlers stops any further forwarding to the view model once the
        // behavior is detached.
        bindable.NavigatedTo -= OnPageNavigatedTo;
        bindable.NavigatedFrom -= OnPageNavigatedFrom;
        bindable.Disappearing -= OnPageDisappearing;
        base.OnDetachingFrom(bindable);
    }

    // Page events take void handlers; these run the async forwarders below.
    private async void OnPageNavigatedTo(object? sender, NavigatedToEventArgs e) => await NavigatedTo(sender, e);

    private async void OnPageNavigatedFrom(object? sender, NavigatedFromEventArgs e) => await NavigatedFrom(sender, e);

    private async void OnPageDisappearing(object? sender, EventArgs e) => await Disappearing(sender, e);

    /// <summary>
    /// Method is aync because View Models may require async operations when called to Navigate To
    /// </summary>
    async Task NavigatedTo(object sender, NavigatedToEventArgs e)
    {
        // A page whose binding context is not INavigationAware, or is null, is skipped without
        // error.
        if ((sender as ContentPage)?.BindingContext is INavigationAware context)
        {
            // When the service holds no parameters, an empty NavigationParameters is passed, so
            // view models never receive null.
            await context.OnNavigatedTo(_navigationService.NavigationParameters ?? new NavigationParameters());
        }
    }

    async Task NavigatedFrom(object sender, NavigatedFromEventArgs e)
    {
        if ((sender as ContentPage)?.BindingContext is INavigationAware context)
        {
            await context.OnNavigatedFrom(_navigationService.NavigationParameters ?? new NavigationParameters());
        }
    }

    async Task Disappearing(object sender, EventArgs e)
    {
        // The match is on the ViewModelBase class, not on an interface, so other view models get
        // no Disappearing call.
        if ((sender as ContentPage)?.BindingContext is ViewModelBase context)
        {
            await context.Disappearing();
        }
    }
}
