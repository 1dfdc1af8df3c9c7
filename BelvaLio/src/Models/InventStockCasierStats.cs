/*
 * Inventory counters for one stock and bin, with their ids and codes, the closed state and display
 * text built by FormatHelper. ClosedText is null while the bin is open.
 */
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;
using SOLRELIO.GalreVik.Mobile.Common.Models;

namespace BelvaLio.Models;

public class InventStockCasierStats : InventStats, IStockCasier
{
    public Guid IdStock { get; set; }
    public Guid IdCasier { get; set; }

    public string CodeStock { get; set; }
    public string CodeCasier { get; set; }

    public int? InvGroupIdClo { get; set; }
    public bool IsClosed { get; set; }

    /// <summary>
    /// The bin id is used when it is set; when IdCasier is empty the stock id is used, so a
    /// stock-only entry still has an id.
    /// </summary>
    public Guid Id { get { return IdCasier != Guid.Empty ? IdCasier : IdStock; } }
    public string CodeStockText { get { return FormatHelper.StockOrCasierText(CodeStock); } }
    public string CodeCasierText { get { return FormatHelper.StockOrCasierText(CodeCasier); } }

    public string? ClosedText
    {
        get
        {
            if (!IsClosed)
                return null;
            else
                return SOLRELIO.GalreVik.Mobile.Common.Properties.Resources.Closed;
        }
    }

    public override string ToString()
    {
        return FormatHelper.CasierText(CodeStock, CodeCasier);
    }
}
