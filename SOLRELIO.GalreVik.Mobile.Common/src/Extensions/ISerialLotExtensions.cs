/*
 * Helpers that keep the NumSerie and NumLot fields of an ISerialLot filled through
 * GetValueOrEmpty. Normalize rewrites both fields in place and returns the same instance, so calls
 * can be chained. SetSerialLot copies both values from another ISerialLot or from two strings
 * through the same conversion.
 */
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.Sys;

namespace SOLRELIO.GalreVik.Mobile.Common.Extensions
{
    public static class ISerialLotExtensions
    {
        /// <summary>
        /// supprimé les espace blanc en début et fin de chaîne 
        /// </summary>
        public static ISerialLot Normalize(this ISerialLot serialLot)
        {
            serialLot.NumSerie = serialLot.NumSerie.GetValueOrEmpty();
            serialLot.NumLot = serialLot.NumLot.GetValueOrEmpty();
            return serialLot;
        }

        public static void SetSerialLot(this ISerialLot artLot, ISerialLot serLot)
        {
            // Null-conditional access lets a null source pass two nulls on instead of throwing, so
            // both target fields are set from null through GetValueOrEmpty.
            SetSerialLot(artLot, serLot?.NumSerie, serLot?.NumLot);
        }

        /// <summary>
        /// The target itself must not be null; only the two strings may be.
        /// </summary>
        public static void SetSerialLot(this ISerialLot serLot, string numSerie, string numLot)
        {
            serLot.NumSerie = numSerie.GetValueOrEmpty();
            serLot.NumLot = numLot.GetValueOrEmpty();
        }
    }
}
