/*
 * Three ventilation codes, empty by default, with Text built by FormatHelper.VentilText from all
 * three.
 */
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;

namespace SOLRELIO.GalreVik.Mobile.Common.Models
{
    public class Ventilation : IVentilation
    {
        public string CodeVentil1 { get; set; } = string.Empty;

        public string CodeVentil2 { get; set; } = string.Empty;

        public string CodeVentil3 { get; set; } = string.Empty;

        public string Text => FormatHelper.VentilText(CodeVentil1, CodeVentil2, CodeVentil3);

        /// <summary>
        /// Marker instance with "-i" in all three codes, one static object shared by every caller.
        /// </summary>
        public static readonly Ventilation Ignore = new Ventilation { CodeVentil1 = "-i", CodeVentil2 = "-i", CodeVentil3 = "-i" };
    }
}
