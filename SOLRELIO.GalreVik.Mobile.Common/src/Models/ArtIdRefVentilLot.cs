/*
 * Article keys that pair an article id and reference with three ventilation codes and a serial and
 * lot number. The copy constructor turns any IArtIdRefVentilLot into this concrete class. The
 * stock variant adds stock and casier codes.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Models;

public class ArtIdRefVentilLot : IArtIdRefVentilLot
{
    public ArtIdRefVentilLot()
    {
    }

    /// <summary>
    /// A null source gives an empty key: every field falls back to Guid.Empty or an empty string.
    /// Null strings in a non-null source are replaced the same way, so the copy never holds null.
    /// </summary>
    public ArtIdRefVentilLot(IArtIdRefVentilLot artLot)
    {
        IdArticle = artLot?.IdArticle ?? Guid.Empty;
        RefArticle = artLot?.RefArticle ?? string.Empty;
        CodeVentil1 = artLot?.CodeVentil1 ?? string.Empty;
        CodeVentil2 = artLot?.CodeVentil2 ?? string.Empty;
        CodeVentil3 = artLot?.CodeVentil3 ?? string.Empty;
        NumSerie = artLot?.NumSerie ?? string.Empty;
        NumLot = artLot?.NumLot ?? string.Empty;
    }

    public Guid IdArticle { get; set; }
    public string RefArticle { get; set; } = string.Empty;
    public string CodeVentil1 { get; set; } = string.Empty;
    public string CodeVentil2 { get; set; } = string.Empty;
    public string CodeVentil3 { get; set; } = string.Empty;
    public string NumSerie { get; set; } = string.Empty;
    public string NumLot { get; set; } = string.Empty;
}

public class ArtIdRefVentilLotStock : IArtIdRefVentilLotStock
{
    public ArtIdRefVentilLotStock()
    {
    }

    public Guid IdArticle { get; set; }
    public string RefArticle { get; set; } = string.Empty;
    public string CodeVentil1 { get; set; } = string.Empty;
    public string CodeVentil2 { get; set; } = string.Empty;
    public string CodeVentil3 { get; set; } = string.Empty;
    public string NumSerie { get; set; } = string.Empty;
    public string NumLot { get; set; } = string.Empty;
    public string CodeStock { get; set; } = string.Empty;
    public string CodeCasier { get; set; } = string.Empty;
}
