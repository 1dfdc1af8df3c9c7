/*
 * Maps null to false and anything else to true, including 0, false and "". ConvertBack throws, so
 * only one-way use works.
 */
using System.Globalization;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Converters;

public class NullToBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Retourne 'false' si la valeur est nulle, sinon 'true'
        return value != null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
