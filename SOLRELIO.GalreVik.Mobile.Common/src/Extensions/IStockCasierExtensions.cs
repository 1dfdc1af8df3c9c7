using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.Sys;

namespace SOLRELIO.GalreVik.Mobile.Common.Extensions
{
    public static class IStockCasierExtensions
    {
        /// <summary>
        /// supprimé les espace blanc en début et fin de chaîne 
        /// et convertis en majuscule en fin (valeur vide à la place de null).
        /// </summary>
        public static IStockCasier Normalize(this IStockCasier stockCasier)
        {
            // Codes are stored upper-case so comparisons are case-insensitive; null becomes empty.
            stockCasier.CodeStock = stockCasier.CodeStock.ToUpperOrEmpty();
            stockCasier.CodeCasier = stockCasier.CodeCasier.ToUpperOrEmpty();
            return stockCasier;
        }
    }
}
