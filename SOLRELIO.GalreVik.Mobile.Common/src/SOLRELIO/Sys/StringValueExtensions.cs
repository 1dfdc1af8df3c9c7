namespace SOLRELIO.Sys;

public static class StringValueExtensions
{
    /// <summary>
    /// Trimmed and upper-cased; null gives an empty string.
    /// </summary>
    public static string ToUpperOrEmpty(this string? value) => value?.Trim().ToUpperInvariant() ?? string.Empty;

    /// <summary>
    /// Trimmed, case kept; null gives an empty string.
    /// </summary>
    public static string GetValueOrEmpty(this string? value) => value?.Trim() ?? string.Empty;
}
