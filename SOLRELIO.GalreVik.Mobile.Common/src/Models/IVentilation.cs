namespace SOLRELIO.GalreVik.Mobile.Common.Models;

/// <summary>
/// Codes de ventilation d'un article
/// </summary>
public interface IVentilation
{
    /// <summary>
    /// Ventilation 1. Typiquement une couleur
    /// </summary>
    string? CodeVentil1 { get; set; }

    /// <summary>
    /// Ventilation 2. Typiquement une fine
    /// </summary>
    string? CodeVentil2 { get; set; }

    /// <summary>
    /// Ventilation 3.
    /// </summary>
    string? CodeVentil3 { get; set; }
}
