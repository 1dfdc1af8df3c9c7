/*
 * Configures the app's Shell. After loading its XAML it registers each page type under a route
 * equal to its class name, so code can navigate with a string such as nameof(ArticlePage).
 * Registration goes through Routing, whose table is static and shared across the process.
 */
using BelvaLio.Views;
using SOLRELIO.GalreVik.Mobile.Common.Views;

namespace BelvaLio;

public partial class AppShell : Shell
{
    public AppShell()
    {
        InitializeComponent();
        
        // Runs after InitializeComponent, so the routes are added once this shell's own
        // XAML-defined items exist.
        RegisterRoutes();
    }
    
    private void RegisterRoutes()
    {
        RegisterRoute(nameof(ErrorPage), typeof(ErrorPage));
        RegisterRoute(nameof(BrowseArticlesPage), typeof(BrowseArticlesPage));
        RegisterRoute(nameof(AssociateCodeBarPage), typeof(AssociateCodeBarPage));
        RegisterRoute(nameof(CreateArticlePage), typeof(CreateArticlePage));
        RegisterRoute(nameof(AppSettingsPage), typeof(AppSettingsPage));
        RegisterRoute(nameof(ArticlePage), typeof(ArticlePage));
        RegisterRoute(nameof(BrowseInvCasiersPage), typeof(BrowseInvCasiersPage));
        RegisterRoute(nameof(CasierContentPage), typeof(CasierContentPage));
        RegisterRoute(nameof(CasierPage),typeof(CasierPage));
        RegisterRoute(nameof(CloseArticlePage), typeof(CloseArticlePage));        

    }

    /// <summary>
    /// A thin wrapper that keeps each registration on one short line.
    /// </summary>
    private void RegisterRoute(string route, Type pageType)
    {
        Routing.RegisterRoute(route, pageType);
    }
    
}
