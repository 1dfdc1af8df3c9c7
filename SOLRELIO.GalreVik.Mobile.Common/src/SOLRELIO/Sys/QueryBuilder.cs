using System.Text;

namespace SOLRELIO.Sys;

/// <summary>
/// Builds the query string of a URL. ToString gives "?name=value&amp;..." with names and values
/// URL-encoded, or an empty string when nothing was added.
/// </summary>
public class QueryBuilder
{
    private readonly List<KeyValuePair<string, string>> _parameters = new();

    public void Add(string name, string value) => _parameters.Add(new(name, value ?? string.Empty));

    public void Add(string name, int value) => Add(name, value.ToString(System.Globalization.CultureInfo.InvariantCulture));

    public void Add(string name, bool value) => Add(name, value ? "true" : "false");

    public static string UrlEncode(string value) => Uri.EscapeDataString(value ?? string.Empty);

    public override string ToString()
    {
        if (_parameters.Count == 0)
            return string.Empty;
        var sb = new StringBuilder();
        foreach (var parameter in _parameters)
        {
            sb.Append(sb.Length == 0 ? '?' : '&');
            sb.Append(UrlEncode(parameter.Key)).Append('=').Append(UrlEncode(parameter.Value));
        }
        return sb.ToString();
    }
}
