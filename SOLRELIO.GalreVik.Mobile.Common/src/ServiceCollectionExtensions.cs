using Mapster;
using MapsterMapper;
using SOLRELIO.GalreVik.Mobile.Common.Audio;
using SOLRELIO.GalreVik.Mobile.Common.Controllers;
using SOLRELIO.GalreVik.Mobile.Common.Dtos;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Scanning;
using SOLRELIO.GalreVik.Mobile.Common.Services;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Services.SignIn;
using SOLRELIO.GalreVik.Mobile.Common.ViewModels;
using SOLRELIO.GalreVik.Mobile.Common.Views;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;

namespace SOLRELIO.GalreVik.Mobile.Common;

/// <summary>
/// Registrations of the common library.
/// </summary>
public static partial class ServiceCollectionExtensions
{
    /// <summary>
    /// Shell navigation and dialogs. A dialog is shown by the class name of its view: every
    /// registered service type deriving from Popup is a dialog view.
    /// </summary>
    public static IServiceCollection AddNavigation(this IServiceCollection services)
    {
        services.AddSingleton<INavigationService, ShellNavigationService>();
        // The registrations are searched when a dialog is shown, so views registered after this
        // call are found.
        services.AddSingleton<IDialogService>(sp => new DialogService(sp, services));
        return services;
    }

    /// <summary>
    /// Settings, signed-in context, sign-in, scanner, page dialogs, sound, the article controller,
    /// the common view models, pages and dialog views.
    /// </summary>
    public static IServiceCollection AddSolrelioCommon(this IServiceCollection services)
    {
        services.AddSingleton<AppSettings>()
                .AddSingleton<IMyAppContext, MyAppContext>()
                .AddSingleton<ISignInService, SignInService>()
                // Singleton: the DataWedge receiver and its registration live in the instance.
                .AddSingleton<IScannerService, NatifScannerService>()
                .AddSingleton<IPageDialogService, NatifPageDialogService>()
                .AddSingleton<IAudioService, NatifAudioService>()
                .AddTransient<ArticleVentilController>();

        services.AddTransient<ErrorViewModel>()
                .AddTransient<AssociateCodeBarViewModel>()
                .AddTransient<CreateArticleViewModel>()
                .AddTransient<ElementVentilPickerViewModel>()
                .AddTransient<EditVentilViewModel>()
                .AddTransient<EditSerialLotViewModel>()
                .AddTransient<AppSettingsViewModel>()
                .AddTransient<BrowseArticlesViewModel>()
                .AddTransient<IBrowseArticlesBehavior, BrowseArticlesBehavior>();

        services.AddTransient<ErrorPage>()
                .AddTransient<AppSettingsPage>()
                .AddTransient<BrowseArticlesPage>()
                .AddTransient<AssociateCodeBarPage>()
                .AddTransient<CreateArticlePage>()
                .AddTransient<ElementVentilPickerView>()
                .AddTransient<EditVentilView>()
                .AddTransient<EditSerialLotView>();
        return services;
    }

    /// <summary>
    /// IMapper over Mapster's global settings, and the common mappings whose member names differ.
    /// </summary>
    public static IServiceCollection AddMappersCommon(this IServiceCollection services)
    {
        TypeAdapterConfig<CreateArticleViewModel, ArticleCreateShort>.NewConfig()
            .Map(dst => dst.IdGroupeVentil, src => src.SelectedGroupeVentil != null ? src.SelectedGroupeVentil.Id : (Guid?)null)
            .Map(dst => dst.CodeVentil1, src => src.SelectedElemVentil1 != null ? src.SelectedElemVentil1.Code : string.Empty)
            .Map(dst => dst.CodeVentil2, src => src.SelectedElemVentil2 != null ? src.SelectedElemVentil2.Code : string.Empty)
            .Map(dst => dst.CodeVentil3, src => src.SelectedElemVentil3 != null ? src.SelectedElemVentil3.Code : string.Empty);

        TypeAdapterConfig<ArticleListItemDto, ArticleListItem>.NewConfig()
            .Map(dst => dst.IsPubSurCow, src => src.PublierSurCow != 0);

        services.AddSingleton<IMapper>(new Mapper(TypeAdapterConfig.GlobalSettings));
        return services;
    }
}
