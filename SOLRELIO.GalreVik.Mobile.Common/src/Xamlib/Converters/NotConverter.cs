/*
 * Inverts a bool. A value of any other type returns Binding.DoNothing, which leaves the target
 * property unchanged instead of setting it. ConvertBack throws, so only one-way use works.
 */
using System.Globalization;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Converters;

public class NotConverter : IValueConverter
{
    [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Ce convertisseur n'effectue aucun accès dynamique ou réflexion.")]
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is bool booleanValue)
            return !booleanValue;
        return Binding.DoNothing;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
