using CommunityToolkit.Mvvm.ComponentModel;

namespace SOLRELIO.GalreVik.Mobile.Common.Scanning;

/// <summary>
/// HARD is the physical trigger key, SOFT an on-screen trigger.
/// </summary>
public enum TriggerType { HARD, SOFT }

/// <summary>
/// Service permettant de gérer plusieurs scanners sur un device si c'est supporté
/// </summary>
public interface IScannerService
{
    /// <summary>
    /// Evénement scan déclenché non par la détection du soft ou hardware trigger.
    /// </summary>
    event EventHandler<StatusEventArgs>? OnScanDataCollected;

    /// <summary>
    /// Init le scanner pour lancer la lecture du code barre
    /// </summary>
    void Read();

    /// <summary>
    /// Active la lecture avec le scanner sélectionné
    /// </summary>
    void Enable();

    /// <summary>
    /// Désactive la lecture avec le scanner sélectionné
    /// </summary>
    void Disable();

    /// <summary>
    /// Sélectionner et configurer le scanner
    /// </summary>
    void SetConfig(IScannerConfig scannerConfig);
}
