// Stands in for the AndroidX AppCompat API (AndroidX.AppCompat.App): AppCompatDelegate's night mode.
// There is no system theme here: the value is only kept, as AppCompat keeps it.
namespace AndroidX.AppCompat.App
{
    public static class AppCompatDelegate
    {
        /// <summary>MODE_NIGHT_NO: always the light theme.</summary>
        public const int ModeNightNo = 1;

        /// <summary>The night mode used by every activity; MODE_NIGHT_UNSPECIFIED (-100) until set.</summary>
        public static int DefaultNightMode { get; set; } = -100;
    }
}
