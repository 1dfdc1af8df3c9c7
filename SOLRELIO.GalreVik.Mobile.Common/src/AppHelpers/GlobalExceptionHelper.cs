/*
 * Funnels crash reports from the .NET app domain, unobserved task faults, the Android
 * managed-exception raiser and the Java default thread handler into one static UnhandledException
 * event. The static constructor installs the hooks, so they exist only once the class is first
 * touched, for example when a subscriber attaches.
 */
using Android.Runtime;
using Sentry;
using System;

namespace SOLRELIO.GalreVik.Mobile.Common.AppHelpers;
public static class GlobalExceptionHelper
{
    public static event UnhandledExceptionEventHandler UnhandledException;

    static GlobalExceptionHelper()
    {
        UnhandledException = null;
        System.AppDomain.CurrentDomain.UnhandledException += (object sender, UnhandledExceptionEventArgs args) =>
        {
            UnhandledException?.Invoke(sender, args);
        };

        System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs args) =>
        {
            // Unobserved task faults are reported with IsTerminating false, while the Android and
            // Java paths pass true.
            UnhandledException?.Invoke(sender, new UnhandledExceptionEventArgs(args.Exception, false));
        };

        AndroidEnvironment.UnhandledExceptionRaiser += (sender, args) =>
        {
            // Handled is set before notifying, so the Android runtime skips its own default
            // handling of this exception.
            args.Handled = true;
            UnhandledException?.Invoke(sender, new UnhandledExceptionEventArgs(args.Exception, true));
        };

        // This replaces any earlier Java default handler, and a null sender is passed on.
        Java.Lang.Thread.DefaultUncaughtExceptionHandler = new CustomUncaughtExceptionHandler((Java.Lang.Throwable e) =>
        {
            UnhandledException?.Invoke(null, new UnhandledExceptionEventArgs(e, true));
        });
    }
}

public class CustomUncaughtExceptionHandler(Action<Java.Lang.Throwable> callback) : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
{
    private Action<Java.Lang.Throwable> _callback = callback;

    public void UncaughtException(Java.Lang.Thread t, Java.Lang.Throwable e)
    {
        _callback(e);
    }
}
