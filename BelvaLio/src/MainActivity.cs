/*
 * Sets up the Android launcher activity that hosts the MAUI app. It handles the listed
 * configuration changes itself, so rotation, UI mode or density changes do not recreate it. It
 * sets night mode to off on create and again on every resume. On every resume it also enables the
 * scanner service, which it resolves from Ioc.Default.
 */
using Android.App;
using Android.Content.PM;
using CommunityToolkit.Mvvm.DependencyInjection;
using SOLRELIO.GalreVik.Mobile.Common.Scanning;


namespace BelvaLio;

/// <summary>
/// With SingleTop, a launch while this activity is already on top reuses it instead of stacking a
/// new instance.
/// </summary>
[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop,
    ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode |
                           ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
    protected override void OnCreate(Android.OS.Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        
        //Adaptation for dark mode on android
        AndroidX.AppCompat.App.AppCompatDelegate.DefaultNightMode =
            AndroidX.AppCompat.App.AppCompatDelegate.ModeNightNo;
    }

    protected override void OnResume()
    {
        base.OnResume();

        // The scanner's receiver is registered on the resumed activity, the current one from here on.
        Ioc.Default.GetRequiredService<IScannerService>().Enable();

        if (IsBatterySaverOn())
        {
            AndroidX.AppCompat.App.AppCompatDelegate.DefaultNightMode = 
                AndroidX.AppCompat.App.AppCompatDelegate.ModeNightNo;
        }
        else
        {
            AndroidX.AppCompat.App.AppCompatDelegate.DefaultNightMode = 
                AndroidX.AppCompat.App.AppCompatDelegate.ModeNightNo;
        }
    }

    /// <summary>
    /// Reads the system power-save flag through the PowerManager system service.
    /// </summary>
    private bool IsBatterySaverOn()
    {
        var powerManager = (Android.OS.PowerManager)GetSystemService(PowerService);
        return powerManager.IsPowerSaveMode;
    }
}
