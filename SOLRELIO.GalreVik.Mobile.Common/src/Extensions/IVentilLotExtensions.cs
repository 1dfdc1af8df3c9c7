using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.Sys;

namespace SOLRELIO.GalreVik.Mobile.Common.Extensions
{
    public static class IVentilLotExtensions
    {
        /// <summary>
        /// supprimé les espace blanc en début et fin de chaîne 
        /// et convertis en majuscule en fin (valeur vide à la place de null).
        /// </summary>
        public static IVentilLot Normalize(this IVentilLot ventilLot)
        {
            // Breakdown codes are upper-cased while serial and lot numbers only get null replaced
            // by empty; their case is kept.
            ventilLot.CodeVentil1 = ventilLot.CodeVentil1.ToUpperOrEmpty();
            ventilLot.CodeVentil2 = ventilLot.CodeVentil2.ToUpperOrEmpty();
            ventilLot.CodeVentil3 = ventilLot.CodeVentil3.ToUpperOrEmpty();
            ventilLot.NumSerie = ventilLot.NumSerie.GetValueOrEmpty();
            ventilLot.NumLot = ventilLot.NumLot.GetValueOrEmpty();
            return ventilLot;
        }

        /// <summary>
        /// True when any of the three codes is non-empty, which is the same as checking each code.
        /// </summary>
        public static bool HasVentil(this IVentilLot artLot) =>
            !(string.IsNullOrEmpty(artLot.CodeVentil1) && string.IsNullOrEmpty(artLot.CodeVentil2)) || !string.IsNullOrEmpty(artLot.CodeVentil3);

        /// <summary>
        /// Either a serial or a lot number is enough.
        /// </summary>
        public static bool HasSerialLot(this IVentilLot artLot) =>
            !string.IsNullOrEmpty(artLot.NumSerie) || !string.IsNullOrEmpty(artLot.NumLot);

        public static bool HasVentilLot(this IVentilLot artLot) => HasVentil(artLot) || HasSerialLot(artLot);
    }
}
