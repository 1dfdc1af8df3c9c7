/*
 * Binding converter that displays quantities with the number of decimals set on the current
 * dossier. The app context is resolved once from Ioc.Default when the converter is built. Each
 * Convert reads DecimalesQu, builds a format through FormatHelper.NumFormat and applies it to
 * short, int, long, float, double or decimal values. It works one way only: ConvertBack throws.
 */
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;

namespace SOLRELIO.GalreVik.Mobile.Common.Formatters
{
    public class QuFormatter : IValueConverter
    {
        private readonly IMyAppContext _appContext;

        public QuFormatter()
        {
            _appContext = Ioc.Default.GetService<IMyAppContext>();
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A missing context or dossier gives 0 decimals.
            int decimalQu = _appContext?.Dossier?.DecimalesQu ?? 0;
            string format = FormatHelper.NumFormat(decimalQu);
            if (_appContext != null)
            {
                if (value is short valueShort) return valueShort.ToString(format);
                if (value is int valueInt) return valueInt.ToString(format);
                if (value is long valueLong) return valueLong.ToString(format);
                if (value is float valueFloat) return valueFloat.ToString(format);
                if (value is double valueDouble) return valueDouble.ToString(format);
                if (value is decimal valueDecimal) return valueDecimal.ToString(format);
            }
            // Other types, and every value when no context was resolved, fall back to
            // interpolation; null becomes an empty string.
            return $"{value}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
