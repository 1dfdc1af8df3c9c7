/*
 * Carries the data to create one inventory count: the article and its three CodeVentil codes,
 * serial and lot, stock and bin, the quantity Qu and a SumToInv flag.
 */
namespace BelvaLio.Models;

public class CreateInventDto
{
    public Guid IdArticle { get; set; }

    public string CodeVentil1 { get; set; } = string.Empty;
    public string CodeVentil2 { get; set; } = string.Empty;
    public string CodeVentil3 { get; set; } = string.Empty;

    public string NumSerie { get; set; } = string.Empty;
    public string NumLot { get; set; } = string.Empty;

    public string CodeStock { get; set; } = string.Empty;
    public string CodeCasier { get; set; } = string.Empty;

    public decimal Qu { get; set; }

    public bool SumToInv { get; set; }
}
