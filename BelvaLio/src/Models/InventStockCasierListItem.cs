/*
 * A list row for one stock and bin, with inventory counters, a closed flag and display text. The
 * texts come from FormatHelper. ClosedText is null for an open row, so no label is shown, and
 * ToString gives the combined bin text.
 */
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;
using SOLRELIO.GalreVik.Mobile.Common.Models;

namespace BelvaLio.Models;

public class InventStockCasierListItem : InventStats, IStockCasier
{
    public string CodeStock { get; set; }
    public string CodeCasier { get; set; }
    public bool IsClosed { get; set; }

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
