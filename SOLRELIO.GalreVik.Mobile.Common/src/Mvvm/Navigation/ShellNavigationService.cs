namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;

/// <summary>
/// Shell-based <see cref="INavigationService"/>. Before each navigation the parameters are stamped
/// with the navigation mode and kept as <see cref="NavigationParameters"/>, which
/// ViewModelLifecycleBehavior hands to the view models when the pages' NavigatedFrom/NavigatedTo
/// fire. A Shell navigation not started here (the Shell back button) replaces them with an empty
/// set stamped with its mode, so no page receives the parameters of an earlier navigation.
/// </summary>
public class ShellNavigationService : INavigationService
{
    private NavigationParameters? _navigationParameters;
    private bool _isNavigating;
    private Shell? _observedShell;

    public INavigationParameters NavigationParameters => _navigationParameters;

    public async Task<INavigationResult> Navigate2Async(string name, INavigationParameters parameters = null)
    {
        await GoToAsync(name, parameters, NavigationMode.New);
        return new NavigationResult();
    }

    public async Task<INavigationResult> Navigate2NewRootAsync(string path, INavigationParameters parameters = null)
    {
        var segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        if (segments.Length == 1)
        {
            await GoToAsync("//" + segments[0], parameters, NavigationMode.New);
        }
        else
        {
            // The root page gets empty parameters; the given ones go to the last pushed page.
            await GoToAsync("//" + segments[0], null, NavigationMode.New);
            await GoToAsync(string.Join('/', segments.Skip(1)), parameters, NavigationMode.New);
        }
        return new NavigationResult();
    }

    public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null)
    {
        await GoToAsync("..", parameters, NavigationMode.Back);
        return new NavigationResult();
    }

    private async Task GoToAsync(string route, INavigationParameters? parameters, NavigationMode mode)
    {
        var shell = Shell.Current ?? throw new InvalidOperationException("Navigation needs a Shell as the window's page.");
        Observe(shell);
        _navigationParameters = Stamp(parameters, mode);
        _isNavigating = true;
        try
        {
            await shell.GoToAsync(route);
        }
        finally
        {
            _isNavigating = false;
        }
    }

    private static NavigationParameters Stamp(INavigationParameters? parameters, NavigationMode mode)
    {
        var stamped = parameters as NavigationParameters ?? new NavigationParameters();
        stamped.NavigationMode = mode;
        return stamped;
    }

    private void Observe(Shell shell)
    {
        if (_observedShell == shell)
            return;
        if (_observedShell != null)
            _observedShell.Navigating -= OnShellNavigating;
        _observedShell = shell;
        shell.Navigating += OnShellNavigating;
    }

    private void OnShellNavigating(object? sender, ShellNavigatingEventArgs e)
    {
        if (_isNavigating)
            return;
        var mode = e.Source is ShellNavigationSource.Pop or ShellNavigationSource.PopToRoot
            ? NavigationMode.Back
            : NavigationMode.New;
        _navigationParameters = Stamp(null, mode);
    }
}
