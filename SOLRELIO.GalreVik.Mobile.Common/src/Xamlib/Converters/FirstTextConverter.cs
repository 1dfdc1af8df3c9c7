/*
 * Returns the first string of an ICollection<string>, so ["a","b"] gives "a". An empty collection
 * or a value of any other type gives null.
 */
using System.Globalization;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Converters;

public class FirstTextConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is ICollection<string> collection)
            return collection.FirstOrDefault();
        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
