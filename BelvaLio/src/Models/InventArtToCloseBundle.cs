/*
 * Pairs a ToCloseCount with a list of inventory article-lot rows.
 */
namespace BelvaLio.Models;

public class InventArtToCloseBundle
{
    public int ToCloseCount { get; set; }

    public IList<InventArtLotStock> ArtLotStocks { get; set; } = null!;
}
