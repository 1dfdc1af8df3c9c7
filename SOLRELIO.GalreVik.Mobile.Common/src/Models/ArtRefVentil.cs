/*
 * Article keys by reference and ventilation codes, with no id.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Models;

/// <summary>
/// As a struct, its strings have no initializer, so a default value holds nulls, unlike the class
/// below, which starts them empty.
/// </summary>
public struct ArtRefVentil : IArtRefVentil
{
    public string RefArticle { get; set; }
    public string CodeVentil1 { get; set; }
    public string CodeVentil2 { get; set; }
    public string CodeVentil3 { get; set; }
}

public class ArtRefVentilLot : IArtRefVentilLot
{
    public ArtRefVentilLot()
    {
    }

    public string RefArticle { get; set; } = string.Empty;
    public string CodeVentil1 { get; set; } = string.Empty;
    public string CodeVentil2 { get; set; } = string.Empty;
    public string CodeVentil3 { get; set; } = string.Empty;
    public string NumSerie { get; set; } = string.Empty;
    public string NumLot { get; set; } = string.Empty;
}
