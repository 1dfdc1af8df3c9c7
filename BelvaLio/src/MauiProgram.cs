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
            .ConfigureSyncfusionCore() // Ajout de Syncfusion   
            .UseMauiApp<App>()
            .AddAudio()
            .UseMauiCommunityToolkit()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
            });
            
        builder.UseAppSentry("BelvaLio");

         // Every registration must come before the app is built below.
         builder.Services.ConfigureHttpClient().AddNavigation().AddSolrelioCommon().AddBelvaLioDependencies()
              .AddMappersCommon().AddMappersLocal();

        // One provider: Ioc.Default is the app's own provider, so every singleton exists once.
        var app = builder.Build();
        Ioc.Default.ConfigureServices(app.Services);
        
        // Runs after Ioc.Default is configured.
        ServiceCollectionExtensions.InitializeScannerService();
        

        return app;
    }
}
