namespace SOLRELIO.GalreVik.Mobile.Common.Audio;
/// <summary>
/// Service that plays audio signals.
/// </summary>
public interface IAudioService
{
    /// <summary>
    /// Play a beep depending on the result
    /// </summary>
    public bool Beep();
}
