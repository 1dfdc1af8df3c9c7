using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SOLRELIO.GalreVik.Mobile.Common.Formatters
{
    /// <summary>
    /// Convertit un nombre (en texte) localisé en format US sur le '.' comme séparateur de décimal (défaut). 
    /// Attention cette classe est exclusivement utilisée pour binder les propriétés des objets aux controls de saisie (EntryEx).
    /// </summary>
    public class NumberBinder : IValueConverter
    {
        // This converter doesn't do any dynamic access or reflection
        // src: https://docs.microsoft.com/en-us/dotnet/core/deploying/trimming-incompatibilities
        // Couldn't added a 'DynamicDependency' attribute as IValueConverter implements an interface.
        [UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Ce convertisseur n'effectue aucun accès dynamique ou réflexion.")]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value ?? Binding.DoNothing;

        // This converter doesn't do any dynamic access or reflection
        // src: https://docs.microsoft.com/en-us/dotnet/core/deploying/trimming-incompatibilities
        // Couldn't added a 'DynamicDependency' attribute as IValueConverter implements an interface.
        [UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Ce convertisseur n'effectue aucun accès dynamique ou réflexion.")]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, non-string or empty input leaves the bound property unchanged.
            if (value is not string str || string.IsNullOrEmpty(str))
                return Binding.DoNothing;

            // Remplace le séparateur décimal local par '.', qui est le séparateur attendu par les propriétés C#.
            // Cela assure une conversion correcte des nombres décimaux saisis par l'utilisateur.
            var separator = culture.NumberFormat.NumberDecimalSeparator;
            // Culture decimal separator becomes '.'. Example: in fr-FR, "1,50" becomes "1.50".
            if (separator != ".")
                str = str.Replace(separator, ".");

            // Si la chaîne est toujours vide après remplacement OU qu'elle ne contient qu'un point, on la considère invalide.
            // En effet, un nombre composé uniquement d'un point comme "." ou ".." n'est pas valide et ne peut pas être converti.
            if (string.IsNullOrEmpty(str) || str == "." || str == "-")
                return Binding.DoNothing;

            // Supprime les zéros significatifs à droite sur les valeurs numériques si une décimale est présente.
            // Utilise un if avant pour éviter des appels superflus à TrimEnd lorsque ce n'est pas nécessaire.
            if (str.Contains('.'))
            {
                // Trailing zeros are trimmed only when a '.' is present, so "100" stays "100".
                // Example: "1.50" becomes "1.5", and "2.00" becomes "2." and then "2". A lone "-."
                // or "0." can end up as "-" or "" here and is still returned.
                str = str.TrimEnd('0');
                if (str.EndsWith('.'))
                    return str[..^1];
            }

            // Returns a string, not a number; the binding converts it to the target property type.
            return str;
        }
    }
}
