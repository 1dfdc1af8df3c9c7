using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.Sys;

namespace SOLRELIO.GalreVik.Mobile.Common.Extensions
{
    public static class IVentilationExtensions
    {
        /// <summary>
        /// supprimé les espace blanc en début et fin de chaîne 
        /// et convertis en majuscule en fin (valeur vide à la place de null).
        /// </summary>
        public static IVentilation Normalize(this IVentilation ventil)
        {
            // Upper-casing keeps breakdown codes comparable whatever case was typed.
            ventil.CodeVentil1 = ventil.CodeVentil1.ToUpperOrEmpty();
            ventil.CodeVentil2 = ventil.CodeVentil2.ToUpperOrEmpty();
            ventil.CodeVentil3 = ventil.CodeVentil3.ToUpperOrEmpty();
            return ventil;
        }

        /// <summary>
        /// A null source clears all three codes.
        /// </summary>
        public static void SetVentil(this IVentilation artLot, IVentilation ventil)
        {
            SetVentil(artLot, ventil?.CodeVentil1, ventil?.CodeVentil2, ventil?.CodeVentil3);
        }

        /// <summary>
        /// Applies the same normalization as Normalize, so assigned codes are already upper-case
        /// and never null.
        /// </summary>
        public static void SetVentil(this IVentilation ventil, string codeVentil1, string codeVentil2, string codeVentil3)
        {
            ventil.CodeVentil1 = codeVentil1.ToUpperOrEmpty();
            ventil.CodeVentil2 = codeVentil2.ToUpperOrEmpty();
            ventil.CodeVentil3 = codeVentil3.ToUpperOrEmpty();
        }
    }
}
