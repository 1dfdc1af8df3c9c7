// Stands in for the Android OS API (Android.OS): Bundle, IParcelable, PowerManager.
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

        public void PutString(string key, string? value) => _values[key] = value;

        public void PutInt(string key, int value) => _values[key] = value;

        public void PutBundle(string key, Bundle? value) => _values[key] = value;

        public void PutStringArray(string key, string[]? value) => _values[key] = value;

        public void PutParcelableArray(string key, IParcelable[]? value) => _values[key] = value;

        public void PutParcelableArrayList(string key, IList<IParcelable>? value) => _values[key] = value;

        public string? GetString(string key) => _values.GetValueOrDefault(key) as string;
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
