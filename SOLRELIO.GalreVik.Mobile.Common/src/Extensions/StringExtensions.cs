/*
 * Checks whether text is an EAN-13 barcode once spaces and hyphens are stripped, rejecting any
 * code containing letters.
 */
using SOLRELIO.Sys.Special;

namespace SOLRELIO.GalreVik.Mobile.Common.Extensions
{
    public static class StringExtensions
    {

        public static bool IsEAN13(this string str)
        {
            var code = str.Replace(" ", string.Empty).Replace("-", string.Empty);

            return Ean13.IsValidEan13(code) && !code.Any(char.IsLetter);
        }
    }
}
