/*
 * Adds inventory state to ArtLotStock: a flag, plus an optional count date and quantity.
 */
using SOLRELIO.GalreVik.Mobile.Common.Models;

namespace BelvaLio.Models;

public class InventArtLotStock : ArtLotStock
{
    public bool IsOnInv { get; set; }
    public DateTime? DateInv { get; set; }
    public decimal? QuOnInv { get; set; }
}
