using System.Globalization;

namespace SOLRELIO.GalreVik.Mobile.Common.AppHelpers;

/// <summary>
/// Aide à l'initialisation de la langue en cours de l'application
/// </summary>
public static class LanguageHelper
{
    /// <summary>
    /// Normalise <paramref name="lang"/> puis propage à toute l'application le lang sélectionné
    /// </summary>
    public static CultureInfo SetCulture(string lang)
    {
        // Any unknown code ends up as en-US, so the CultureInfo constructor receives only a known
        // culture name.
        var normalized = NormalizedLang(lang);
        var ci = new CultureInfo(normalized);
        // The defaults cover threads created later; the current thread must be set separately
        // below.
        CultureInfo.DefaultThreadCurrentCulture = ci;
        CultureInfo.DefaultThreadCurrentUICulture = ci;
        Thread.CurrentThread.CurrentCulture = ci;
        Thread.CurrentThread.CurrentUICulture = ci;

        return ci;
    }

    /// <summary>
    /// Renvoi le lang en cours normalisé
    /// </summary>
    public static string GetCurrentLang()
    {
        // Reducing to two letters first means a culture such as fr-CA normalises to fr-FR.
        return NormalizedLang(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
    }

    /// <summary>
    /// Si <paramref name="lang"/> est une valeur connue le retourne sinon renvoi le code par défaut 'en-US'
    /// </summary>
    public static string NormalizedLang(string lang)
    {
        // "uk" is mapped to English together with "en"; any other input, including empty, falls
        // back to en-US.
        return lang.ToLowerInvariant() switch
        {
            "fr" => "fr-FR",
            "uk" or "en" => "en-US",
            "nl" => "nl-NL",
            "de" => "de-DE",
            _ => "en-US"
        };
    }
}
