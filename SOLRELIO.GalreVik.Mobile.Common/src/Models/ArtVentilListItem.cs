/*
 * One ventilation variant of an article in a list, carrying its codes and label texts.
 */
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;

namespace SOLRELIO.GalreVik.Mobile.Common.Models;

public class ArtVentilListItem
{
    public Guid Id { get; set; }
    public string RefArticle { get; set; } = string.Empty;
    public string CodeVentil1 { get; set; } = string.Empty;
    public string CodeVentil2 { get; set; } = string.Empty;
    public string CodeVentil3 { get; set; } = string.Empty;
    public string Libelle { get; set; } = string.Empty;
    public string FreeInfo { get; set; } = string.Empty;
    public string ExtraInfo { get; set; } = string.Empty;

    /// <summary>
    /// Recomputed on each read from the three codes through FormatHelper.VentilText, so it follows
    /// later changes to them.
    /// </summary>
    public string VentilText => FormatHelper.VentilText(CodeVentil1, CodeVentil2, CodeVentil3);
}
