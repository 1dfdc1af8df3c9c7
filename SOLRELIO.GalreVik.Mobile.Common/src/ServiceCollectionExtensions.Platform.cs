using CommunityToolkit.Mvvm.DependencyInjection;
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;
using SOLRELIO.GalreVik.Mobile.Common.Scanning;

namespace SOLRELIO.GalreVik.Mobile.Common;

public static partial class ServiceCollectionExtensions
{
    /// <summary>
    /// Starts Sentry for the app and reports every unhandled exception to it. No DSN is set here,
    /// so nothing leaves the device.
    /// </summary>
    public static MauiAppBuilder UseAppSentry(this MauiAppBuilder builder, string appName)
    {
        SentrySdk.Init(options =>
        {
            options.Dsn = string.Empty;
            options.Release = appName;
        });

        GlobalExceptionHelper.UnhandledException += (sender, args) =>
        {
            if (args.ExceptionObject is Exception exception)
                SentrySdk.CaptureException(exception);
        };
        return builder;
    }

    /// <summary>
    /// Gives the scanner the symbologies a warehouse uses. It is enabled later, once an activity
    /// exists.
    /// </summary>
    public static void InitializeScannerService()
    {
        Ioc.Default.GetRequiredService<IScannerService>().SetConfig(new ZebraScannerConfig
        {
            IsEAN13 = true,
            IsEAN8 = true,
            IsCode128 = true,
            IsCode39 = true
        });
    }
}
