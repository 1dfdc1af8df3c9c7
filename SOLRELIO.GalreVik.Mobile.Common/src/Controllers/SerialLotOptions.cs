namespace SOLRELIO.GalreVik.Mobile.Common.Controllers;

/// <summary>
/// Lot/Serial options
/// </summary>
public class SerialLotOptions
{
    /// <summary>
    /// Numéro de série obligatoire
    /// </summary>
    public bool NumSerieRequis { get; set; }

    /// <summary>
    /// Numéro de lot obligatoire
    /// </summary>
    public bool NumLotRequis { get; set; }

    /// <summary>
    /// Géré les DLC
    /// </summary>
    public bool GererDLC { get; set; }

    /// <summary>
    /// Autoriser les stocks négatifs pour les lots ventilés
    /// </summary>
    public bool WithVentilLotsNegatives { get; set; }
}
