/*
 * A stock and casier location as IStockCasier, with display texts built by FormatHelper.
 */
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;

namespace SOLRELIO.GalreVik.Mobile.Common.Models;

public class CasierListItem : IStockCasier
{
    public Guid? Id { get; set; }
    public Guid IdStock { get; set; }
    public string CodeStock { get; set; } = string.Empty;
    public string CodeCasier { get; set; } = string.Empty;

    /// <summary>
    /// Emptiness depends only on CodeStock, so a row with a casier code but no stock code still
    /// counts as empty.
    /// </summary>
    public bool IsEmpty => string.IsNullOrEmpty(CodeStock);
    public string CodeStockText => FormatHelper.StockOrCasierText(CodeStock);
    public string CodeCasierText => FormatHelper.StockOrCasierText(CodeCasier);

    public override string ToString()
    {
        return FormatHelper.CasierText(CodeStock, CodeCasier);
    }
}
