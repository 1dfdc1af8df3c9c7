// Stands in for the Android OS API (Android.App): Activity, Application and the [Activity] and
// [Application] manifest attributes.
// Android itself creates the Application and drives an activity's lifecycle; here whoever plays
// the OS (the device stand-in, tests) does it through OnCreate() and PerformCreate/PerformResume,
// the methods the Android framework calls.
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Theme { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    public class Application : Context
    {
        private static Context? _context;

        public Application()
        {
            _context = this;
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : this()
        {
        }

        /// <summary>The application context: the Application created last (a plain one until then).</summary>
        public static Context Context => _context ?? new Application();

        /// <summary>Called by Android when the app's process starts, before any activity.</summary>
        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Context
    {
        /// <summary>The framework's call that creates the activity (Android: performCreate).</summary>
        public void PerformCreate(Bundle? savedInstanceState) => OnCreate(savedInstanceState);

        /// <summary>The framework's call that brings the activity to the foreground (Android: performResume).</summary>
        public void PerformResume() => OnResume();

        protected virtual void OnCreate(Bundle? savedInstanceState)
        {
            // As the lifecycle callbacks MAUI registers do on Android.
            Microsoft.Maui.ApplicationModel.AndroidPlatform.Current = this;
        }

        protected virtual void OnResume()
        {
            Microsoft.Maui.ApplicationModel.AndroidPlatform.Current = this;
        }
    }
}
