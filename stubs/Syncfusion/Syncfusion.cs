// Stands in for the Syncfusion packages (paid licence, not served): Syncfusion.Licensing's
// licence provider and Syncfusion.Maui.Core's ConfigureSyncfusionCore.
// The licence check stays in force: no key is valid here, every key is refused and the app runs
// as an unlicensed one.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>Refuses <paramref name="key"/>: the licence stays unregistered.</summary>
        public static void RegisterLicense(string key)
        {
            Console.Error.WriteLine("Syncfusion: the licence key was refused; no valid licence is registered.");
        }
    }
}

namespace Syncfusion.Maui.Core.Hosting
{
    public static class AppHostBuilderExtensions
    {
        /// <summary>No Syncfusion control is used, so there is nothing to register.</summary>
        public static MauiAppBuilder ConfigureSyncfusionCore(this MauiAppBuilder builder) => builder;
    }
}
