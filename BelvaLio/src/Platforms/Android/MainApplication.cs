using Android.App;
using Android.Runtime;

namespace BelvaLio;

/// <summary>
/// The Android application: Android creates it when the app's process starts, and it builds the
/// MAUI app before any activity.
/// </summary>
[Application]
public class MainApplication : MauiApplication
{
    public MainApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
    {
    }

    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
