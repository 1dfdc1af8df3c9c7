// Stands in for the Android OS API (Android.Content): Context with its broadcasts, Intent,
// IntentFilter, BroadcastReceiver, ReceiverFlags.
// Broadcasts are delivered as Android delivers them: SendBroadcast hands the intent to
// every receiver registered with a matching filter, calling OnReceive(context it was registered
// with, intent). Here the delivery is synchronous, on the sender's thread.
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ReceiverFlags
    {
        /// <summary>RECEIVER_EXPORTED: other apps (such as DataWedge) may send to the receiver.</summary>
        Exported = 2,
    }

    public class Context : Java.Lang.Object
    {
        /// <summary>Name of the power service for <see cref="GetSystemService"/>.</summary>
        public const string PowerService = "power";

        private static readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> Registrations = new();

        /// <summary>The app's package name: the name of the assembly declaring the app's Application class.</summary>
        public string PackageName => Android.App.Application.Context.GetType().Assembly.GetName().Name!;

        public Java.Lang.Object? GetSystemService(string name) => name == PowerService ? new PowerManager() : null;

        /// <summary>Registers <paramref name="receiver"/> for the intents <paramref name="filter"/> matches.</summary>
        /// <returns>The sticky intent matching the filter; there are none here.</returns>
        public Intent? RegisterReceiver(BroadcastReceiver? receiver, IntentFilter filter, ReceiverFlags flags)
        {
            if (receiver is null)
                return null;
            lock (Registrations)
                Registrations.Add((this, receiver, filter));
            return null;
        }

        /// <summary>Removes every registration of <paramref name="receiver"/>.</summary>
        /// <exception cref="ArgumentException">The receiver is not registered (Android throws too).</exception>
        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Registrations)
            {
                if (Registrations.RemoveAll(r => r.Receiver == receiver) == 0)
                    throw new ArgumentException("Receiver not registered: " + receiver);
            }
        }

        /// <summary>Delivers <paramref name="intent"/> to every receiver registered with a matching filter.</summary>
        public void SendBroadcast(Intent intent)
        {
            List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> targets;
            lock (Registrations)
                targets = Registrations.Where(r => r.Filter.Matches(intent)).ToList();

            foreach (var (context, receiver, _) in targets)
            {
                try
                {
                    receiver.OnReceive(context, intent);
                }
                catch (Exception ex)
                {
                    // OnReceive is a callback from Android: an exception leaving it goes to
                    // AndroidEnvironment.UnhandledExceptionRaiser, and on if nobody handled it.
                    if (!Android.Runtime.AndroidEnvironment.RaiseUnhandledException(ex))
                        throw;
                }
            }
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context? context, Intent? intent);
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        private readonly List<string> _categories = new();

        public string? Action { get; set; }

        /// <summary>The categories added, or null when there are none (as on Android).</summary>
        public ICollection<string>? Categories => _categories.Count == 0 ? null : _categories;

        /// <summary>The extras, or null when none were put.</summary>
        public Bundle? Extras { get; private set; }

        public Intent SetAction(string? action)
        {
            Action = action;
            return this;
        }

        public Intent AddCategory(string category)
        {
            if (!_categories.Contains(category))
                _categories.Add(category);
            return this;
        }

        public Intent PutExtra(string name, string? value)
        {
            (Extras ??= new Bundle()).PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, Bundle? value)
        {
            (Extras ??= new Bundle()).PutBundle(name, value);
            return this;
        }

        public string? GetStringExtra(string name) => Extras?.GetString(name);
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> _actions = new();
        private readonly List<string> _categories = new();

        public IntentFilter(string action)
        {
            _actions.Add(action);
        }

        public void AddCategory(string category)
        {
            if (!_categories.Contains(category))
                _categories.Add(category);
        }

        /// <summary>
        /// Android's rule: the intent's action is one of the filter's actions, and each category
        /// of the intent is one of the filter's categories (the filter may list more).
        /// </summary>
        internal bool Matches(Intent intent) =>
            intent.Action is not null && _actions.Contains(intent.Action)
            && (intent.Categories ?? []).All(_categories.Contains);
    }
}
