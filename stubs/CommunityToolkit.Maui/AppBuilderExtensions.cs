// Stands in for the CommunityToolkit.Maui package (not served): UseMauiCommunityToolkit.
// The toolkit's only part used here, Popup, needs no registration.
namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}
