// Stands in for the Android OS API (Android.OS): Bundle, IParcelable, PowerManager.
using Android.Runtime;

namespace Android.OS
{
    /// <summary>An object Android can copy across processes.</summary>
    public interface IParcelable
    {
    }

    /// <summary>A map from string keys to values, as carried by intents.</summary>
    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        private readonly Dictionary<string, object?> _values = new();

        public Bundle()
        {
        }

        public ICollection<string> KeySet() => _values.Keys;

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        public void PutString(string key, string? value) => _values[key] = value;

        public void PutInt(string key, int value) => _values[key] = value;

        public void PutBundle(string key, Bundle? value) => _values[key] = value;

        public void PutStringArray(string key, string[]? value) => _values[key] = value;

        public void PutParcelableArray(string key, IParcelable[]? value) => _values[key] = value;

        public void PutParcelableArrayList(string key, IList<IParcelable>? value) => _values[key] = value;

        public string? GetString(string key) => _values.GetValueOrDefault(key) as string;

        public int GetInt(string key) => _values.GetValueOrDefault(key) is int i ? i : 0;

        public Bundle? GetBundle(string key) => _values.GetValueOrDefault(key) as Bundle;

        public string[]? GetStringArray(string key) => _values.GetValueOrDefault(key) as string[];

        public IParcelable[]? GetParcelableArray(string key) => _values.GetValueOrDefault(key) as IParcelable[];

        public IList<IParcelable>? GetParcelableArrayList(string key) => _values.GetValueOrDefault(key) as IList<IParcelable>;

        /// <summary>
        /// The copy the receiving side gets: Android parcels a broadcast intent, so a receiver never
        /// sees later changes the sender makes to the bundles it sent.
        /// </summary>
        internal Bundle DeepCopy()
        {
            var copy = new Bundle();
            foreach (var (key, value) in _values)
            {
                copy._values[key] = value switch
                {
                    Bundle b => b.DeepCopy(),
                    string[] a => (string[])a.Clone(),
                    IParcelable[] a => a.Select(CopyParcelable).ToArray(),
                    IList<IParcelable> l => CopyList(l),
                    _ => value,
                };
            }
            return copy;
        }

        private static IParcelable CopyParcelable(IParcelable p) => p is Bundle b ? b.DeepCopy() : p;

        private static JavaList<IParcelable> CopyList(IList<IParcelable> list)
        {
            var copy = new JavaList<IParcelable>();
            foreach (var p in list)
                copy.Add(CopyParcelable(p));
            return copy;
        }
    }

    /// <summary>The power service (Context.PowerService). This machine runs on mains power.</summary>
    public sealed class PowerManager : Java.Lang.Object
    {
        internal PowerManager()
        {
        }

        public bool IsPowerSaveMode => false;
    }
}
