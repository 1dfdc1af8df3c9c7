/*
 * Converts a decimal or double to a double multiplied by the parameter, parsed with the invariant
 * culture. For example, 2.5m with "0.5" gives 1.25. Any other value type gives null.
 */
using System.Globalization;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Converters;

public class DoubleMultConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is decimal decimalValue)
            value = decimal.ToDouble(decimalValue);
        if (value is double dValue)
        {
            // Only a decimal point is allowed, so "-2" or "1,000" fail to parse and the unscaled
            // double is returned.
            if (parameter is string strParm && strParm.Length > 0 &&
                double.TryParse(strParm, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var multiplier))
            {
                return dValue * multiplier;
            }

            return value;
        }

        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
