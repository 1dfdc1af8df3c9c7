// Stands in for the .NET for Android runtime API (Android.Runtime): JavaList<T>,
// AndroidEnvironment.UnhandledExceptionRaiser and JniHandleOwnership.
using System.Collections.ObjectModel;

namespace Android.Runtime
{
    /// <summary>How a JNI handle passed to a bound constructor is owned.</summary>
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
    }

    /// <summary>A java.util.ArrayList seen as a .NET list.</summary>
    public class JavaList<T> : Collection<T>
    {
    }

    public class RaiseThrowableEventArgs(Exception exception) : EventArgs
    {
        public Exception Exception { get; } = exception;

        /// <summary>Set by a subscriber that dealt with the exception; it is then not rethrown.</summary>
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        /// <summary>Raised when a managed exception is about to leave managed code for Java.</summary>
        public static event EventHandler<RaiseThrowableEventArgs>? UnhandledExceptionRaiser;

        /// <summary>
        /// What the runtime does when a managed exception reaches the managed-to-Java boundary
        /// (a callback Android made into the app, such as BroadcastReceiver.OnReceive): it raises
        /// <see cref="UnhandledExceptionRaiser"/>. Returns true when a subscriber handled it;
        /// otherwise the caller lets the exception go on (the app crashes, as on Android).
        /// </summary>
        public static bool RaiseUnhandledException(Exception exception)
        {
            var args = new RaiseThrowableEventArgs(exception);
            UnhandledExceptionRaiser?.Invoke(null, args);
            return args.Handled;
        }
    }
}
