// Stands in for the Android-only part of .NET MAUI: MauiApplication, MauiAppCompatActivity and
// Platform.CurrentActivity (added to Essentials' Platform class with a C# 14 extension property).
namespace Microsoft.Maui
{
    /// <summary>The app's Android Application: builds the MAUI app when Android creates the process.</summary>
    public abstract class MauiApplication : global::Android.App.Application, IPlatformApplication
    {
        protected MauiApplication(IntPtr handle, global::Android.Runtime.JniHandleOwnership ownership)
            : base(handle, ownership)
        {
            IPlatformApplication.Current = this;
        }

        /// <summary>The services of the app built by <see cref="CreateMauiApp"/>; set by <see cref="OnCreate"/>.</summary>
        public IServiceProvider Services { get; protected set; } = null!;

        /// <summary>The app's MAUI application (its <c>App</c>), resolved from the services by <see cref="OnCreate"/>.</summary>
        public IApplication Application { get; protected set; } = null!;

        protected abstract MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            Services = CreateMauiApp().Services;
            Application = Services.GetRequiredService<IApplication>();
            base.OnCreate();
        }
    }

    /// <summary>Base of the app's main activity.</summary>
    public class MauiAppCompatActivity : global::Android.App.Activity
    {
    }
}

namespace Microsoft.Maui.ApplicationModel
{
    public static class AndroidPlatform
    {
        /// <summary>The activity created or resumed last; set by Activity.OnCreate/OnResume.</summary>
        internal static global::Android.App.Activity? Current { get; set; }

        extension(Platform)
        {
            /// <summary>The activity created or resumed last, null before any.</summary>
            public static global::Android.App.Activity? CurrentActivity => Current;
        }
    }
}
