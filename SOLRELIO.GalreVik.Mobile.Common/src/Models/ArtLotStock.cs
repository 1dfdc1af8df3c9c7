/*
 * Quantities for one article lot at one stock and casier location, keyed like
 * ArtIdRefVentilLotStock by id, reference, three ventilation codes, serial and lot.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Models;

public class ArtLotStock
{
    public Guid IdArticle { get; set; }
    public string RefArticle { get; set; } = string.Empty;
    public string CodeVentil1 { get; set; } = string.Empty;
    public string CodeVentil2 { get; set; } = string.Empty;
    public string CodeVentil3 { get; set; } = string.Empty;
    public string NumSerie { get; set; } = string.Empty;
    public string NumLot { get; set; } = string.Empty;
    public string CodeStock { get; set; } = string.Empty;
    public string CodeCasier { get; set; } = string.Empty;
    /// <summary>
    /// All four quantities are decimal and start at zero.
    /// </summary>
    public decimal QuStock { get; set; }
    public decimal QuPrep { get; set; }
    public decimal QuPret { get; set; }
    public decimal QuCas { get; set; }
}
