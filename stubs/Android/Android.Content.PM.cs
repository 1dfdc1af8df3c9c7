// Stands in for the Android OS API (Android.Content.PM): the enums of the [Activity] attribute.
namespace Android.Content.PM
{
    public enum LaunchMode
    {
        SingleTop = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x0080,
        ScreenLayout = 0x0100,
        UiMode = 0x0200,
        ScreenSize = 0x0400,
        SmallestScreenSize = 0x0800,
        Density = 0x1000,
    }
}
