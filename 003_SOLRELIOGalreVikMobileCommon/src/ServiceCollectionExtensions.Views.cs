using SOLRELIO.GalreVik.Mobile.Common.ViewModels;
using SOLRELIO.GalreVik.Mobile.Common.Views;

namespace SOLRELIO.GalreVik.Mobile.Common;

public static partial class ServiceCollectionExtensions
{
    /// <summary>
    /// The common pages, parts and dialog views, and the view models that have no other
    /// registration. Dialog views are registered by type: the dialog service finds them by class
    /// name.
    /// </summary>
    public static IServiceCollection AddCommonViews(this IServiceCollection services)
    {
        services.AddTransient<ErrorPage>()
                .AddTransient<AppSettingsPage>()
                .AddTransient<BrowseArticlesPage>()
                .AddTransient<AssociateCodeBarPage>()
                .AddTransient<CreateArticlePage>()
                .AddTransient<AppFooterPart>()
                .AddTransient<CasierCbEntryPart>()
                .AddTransient<ArticleSearchEntryPart>()
                .AddTransient<ElementVentilPickerView>()
                .AddTransient<EditVentilView>()
                .AddTransient<EditSerialLotView>();

        services.AddTransient<AppSettingsViewModel>()
                .AddTransient<BrowseArticlesViewModel>()
                .AddTransient<IBrowseArticlesBehavior, BrowseArticlesBehavior>();
        return services;
    }
}
