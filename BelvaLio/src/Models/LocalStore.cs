/*
 * Holds the current inventory group, the selected stock and bin, and the closing state. Reset
 * gives a fresh group, no selection and not closing.
 */
namespace BelvaLio.Models;

public class LocalStore
{
    public InvGroup InvGroup { get; set; }
    public InventStockCasierStats? StockCasier { get; set; }
    public bool IsClosing { get; internal set; }

    public bool IsClosingOrClosed
    {
        // With no selected stock and bin, only IsClosing counts.
        get { return IsClosing || (StockCasier?.IsClosed ?? false); }
    }

    public void Reset()
    {
        InvGroup = new InvGroup();
        StockCasier = null;
        IsClosing = false;
    }
}
