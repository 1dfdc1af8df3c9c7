using CommunityToolkit.Mvvm.DependencyInjection;
using SOLRELIO.GalreVik.Mobile.Common.Vmmv.Navigation;
using INavigationService = SOLRELIO.GalreVik.Mobile.Common.Vmmv.Navigation.INavigationService;
using NavigationParameters = SOLRELIO.GalreVik.Mobile.Common.Vmmv.Navigation.NavigationParameters;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Behaviors;

public class ViewModelNavigationBehavior : Behavior<ContentPage>
{
    private INavigationService _navigationService;

    public ViewModelNavigationBehavior()
    {
        // The service is resolved at construction, so Ioc.Default must be configured with an
        // INavigationService before the page creates this behavior, or GetRequiredService throws.
        _navigationService = Ioc.Default.GetRequiredService<INavigationService>();
    }

    protected override void OnAttachedTo(ContentPage bindable)
    {
        base.OnAttachedTo(bindable);
    }

    protected override void OnDetachingFrom(ContentPage bindable)
    {
        base.OnDetachingFrom(bindable);
    }

    /// <summary>
    /// Method is aync because View Models may require async operations when called to Navigate To
    /// </summary>
    async Task NavigatedTo(object sender, NavigatedToEventArgs e)
    {
        // Senders that are not a ContentPage, and binding contexts that do not implement
        // INavigationAware, are skipped silently.
        if ((sender as ContentPage)?.BindingContext is INavigationAware context)
        {
            // When no parameters are pending, an empty set is passed so view models never receive
            // null.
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
}
