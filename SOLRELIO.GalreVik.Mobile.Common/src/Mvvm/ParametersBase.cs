using System.Collections;

namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm;

/// <summary>
/// Key/value store shared by navigation and dialog parameters. Keys are case-sensitive; a missing
/// key or a null value reads as the default of the requested type.
/// </summary>
public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
{
    private readonly Dictionary<string, object> _values = new(StringComparer.Ordinal);

    public int Count => _values.Count;

    /// <summary>
    /// Adds or replaces the value stored under <paramref name="key"/>.
    /// </summary>
    public void Add(string key, object value) => _values[key] = value;

    public bool ContainsKey(string key) => _values.ContainsKey(key);

    public T GetValue<T>(string key) => TryGetValue(key, out T value) ? value : default!;

    public bool TryGetValue<T>(string key, out T value)
    {
        value = default!;
        if (!_values.TryGetValue(key, out var stored))
            return false;
        // A null value (for example an unset Guid?) reads as default, also for value types.
        if (stored == null)
            return true;
        if (stored is not T typed)
            return false;
        value = typed;
        return true;
    }

    public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _values.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
