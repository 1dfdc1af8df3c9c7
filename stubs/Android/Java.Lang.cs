// Stands in for the Java API bound by .NET for Android (Java.Lang): Object, Throwable, Thread.
// There is no Java VM on this machine: no Java throwable is ever raised, so the default
// uncaught-exception handler is only stored, as the Java runtime stores it.
namespace Java.Lang
{
    /// <summary>Base of every bound Java object.</summary>
    public class Object
    {
    }

    /// <summary>A Java throwable; in .NET for Android it is a managed exception too.</summary>
    public class Throwable : System.Exception
    {
    }

    /// <summary>A Java thread.</summary>
    public class Thread : Object
    {
        /// <summary>The handler Java calls for a throwable no code caught.</summary>
        public static IUncaughtExceptionHandler? DefaultUncaughtExceptionHandler { get; set; }

        public interface IUncaughtExceptionHandler
        {
            void UncaughtException(Thread t, Throwable e);
        }
    }
}
