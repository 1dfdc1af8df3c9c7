/*
 * Input for creating an article from minimal data: barcode, supplier and maker references, label,
 * ventilation codes, serial and lot number.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Models;

public class ArticleCreateShort
{
    public bool IsCodeBarLot { get; set; }
    /// <summary>
    /// Nullable; in ArticleInfo and ArticleListItem, a value in this field is what makes IsVentil
    /// true.
    /// </summary>
    public Guid? IdGroupeVentil { get; set; }

    public string CodeBar { get; set; } = string.Empty;
    public string RefArtFou { get; set; } = string.Empty;
    public string RefArtFab { get; set; } = string.Empty;
    public string Libelle { get; set; } = string.Empty;
    public string CodeVentil1 { get; set; } = string.Empty;
    public string CodeVentil2 { get; set; } = string.Empty;
    public string CodeVentil3 { get; set; } = string.Empty;
    public string NumSerie { get; set; } = string.Empty;
    public string NumLot { get; set; } = string.Empty;
}
