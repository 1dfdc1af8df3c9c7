/*
 * Stock and casier code pair whose Text comes from FormatHelper.CasierText; Ignore is one shared
 * instance with "-i" in both codes.
 */
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;

namespace SOLRELIO.GalreVik.Mobile.Common.Models
{
    public class StockCasier : IStockCasier
    {
        public string CodeStock { get; set; } = string.Empty;

        public string CodeCasier { get; set; } = string.Empty;

        public string Text => FormatHelper.CasierText(CodeStock, CodeCasier);

        public static readonly StockCasier Ignore = new StockCasier { CodeStock = "-i", CodeCasier = "-i" };
    }
}
