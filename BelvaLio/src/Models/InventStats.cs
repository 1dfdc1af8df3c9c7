/*
 * Keeps article-lot counters for an inventory scope and derives a total, a ratio text, a
 * completion fraction and a colour. The colour comes from the fraction and from application
 * resources looked up by key.
 */
namespace BelvaLio.Models;

public abstract class InventStats
{
    public int ArtLotsDispo { get; set; }
    public int ArtLotsOnInv { get; set; }
    public int ArtLotsToCount { get; set; }
    public int ArtLotsTot { get { return ArtLotsOnInv + ArtLotsToCount; } }
    public string ArtLotRatioText { get { return $"{ArtLotsOnInv} / {ArtLotsTot}"; } }

    public double ProgressPercent
    {
        get
        {
            // With nothing left to count the scope is complete, which also avoids dividing by
            // zero; 3 on inventory and 7 to count give 3 / 10 = 0.3.
            if (ArtLotsToCount == 0)
                return 1;

            return (double)ArtLotsOnInv / ArtLotsTot;
        }
    }

    public Color ProgressColor
    {
        get
        {
            // An empty scope shows the normal text colour instead of a progress colour.
            if (ArtLotsTot == 0 && ProgressPercent == 1)
                return GetColorFromKey("NormalTextColor");

            // Below 0.6 is red, so 0.3 is red; 0.6 up to 0.8 is orange; 0.8 and above uses the
            // valid colour.
            if (ProgressPercent < 0.6)
                return Colors.Red;
            else if (ProgressPercent >= 0.6 && ProgressPercent < 0.8)
                return GetColorFromKey("OrangeGalreVik");
            else
                return GetColorFromKey("ValidColor");
        }
    }

    protected static Color GetColorFromKey(string key)
    {
        // Falls back to Transparent when there is no application or the key is missing.
        if (Application.Current?.Resources.TryGetValue(key, out var value) == true)
            return (Color)value;

        return Colors.Transparent;
    }
}
