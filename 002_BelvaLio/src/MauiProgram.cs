using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.DependencyInjection;
using SOLRELIO.GalreVik.Mobile.Common;
using BelvaLio.Extensions;
using CommunityToolkit.Maui;
using Microsoft.Maui.Platform;
using Plugin.Maui.Audio;
using Syncfusion.Maui.Core.Hosting;

namespace BelvaLio;
[ExcludeFromCodeCoverage]
public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .ConfigureSyncfusionCore() // Ajout de Shyncfusion   
            .UseMauiApp<App>()
            .AddAudio()
            .UseMauiCommunityToolkit()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
            });
            
        builder.UserAppSentry("BelvaLio");

         // Every registration must come before the provider below is built. Anything added
         // afterwards is invisible to Ioc.Default.
         builder.Services.ConfigureHttpClient().AddNavigation().AddSolrelioCommon().AddBelvaLioDependencies()
              .AddMappersCommon().AddMappersLocal();

        // Ioc.Default gets its own provider built from the same collection, separate from the one
        // builder.Build() creates.
        Ioc.Default.ConfigureServices(builder.Services.BuildServiceProvider());
        
        // Runs after Ioc.Default is configured.
        ServiceCollectionExtensions.InitializedScannerService();
        

        return builder.Build();
    }
}
