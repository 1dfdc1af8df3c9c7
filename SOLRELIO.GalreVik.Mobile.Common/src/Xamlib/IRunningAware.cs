namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib;

/// <summary>
/// A busy state driven by <see cref="RunningCursor"/>: IsRunning at once, IsLongRunning after the
/// cursor's delay.
/// </summary>
public interface IRunningAware
{
    bool IsRunning { get; set; }

    bool IsLongRunning { get; set; }
}
