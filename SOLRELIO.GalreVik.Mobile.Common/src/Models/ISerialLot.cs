namespace SOLRELIO.GalreVik.Mobile.Common.Models;

/// <summary>
/// Identifie un serial et lot
/// </summary>
public interface ISerialLot
{
    /// <summary>
    /// Numéro de série
    /// </summary>
    string? NumSerie { get; set; }

    /// <summary>
    /// Numéro de lot
    /// </summary>
    string? NumLot { get; set; }
}
