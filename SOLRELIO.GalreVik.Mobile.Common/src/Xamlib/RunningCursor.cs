using System;
using System.Timers;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib;

/// <summary>
/// IRunningAware state changer with timer.
/// </summary>
public class RunningCursor : IDisposable
{
  private readonly IRunningAware _runningAware;
  private System.Timers.Timer? _timer = null;
  private readonly object _gate = new();

  #region CONSTRUCTOR
  /// <summary>
  /// ctor : launch specifed <see cref="IRunningAware"/> IsRunning state after specified delay and set it to False at dispose.
  /// </summary>
  public RunningCursor(IRunningAware runningAware, int delay = 500)
  {
    _runningAware = runningAware;
    _runningAware.IsRunning = true;
    // A zero delay flags long running at once and starts no timer.
    if (delay == 0)
    {
      _runningAware.IsLongRunning = true;
    }
    else
    {
      _timer = new System.Timers.Timer(delay);
      // Elapsed fires on a thread-pool thread, not the UI thread, and AutoReset is left on, so it
      // keeps setting the flag until Dispose; one already queued when Dispose runs sets nothing.
      _timer.Elapsed += (object? o, ElapsedEventArgs i) => { lock (_gate) if (_timer != null) _runningAware.IsLongRunning = true; };
      _timer.Start();
    }
  }
  #endregion CONSTRUCTOR

  #region IDISPOSABLE
  /// <summary>
  /// Dispose ressources
  /// </summary>
  public void Dispose()
  {
    // The timer is stopped before both flags are cleared, under the lock that an Elapsed already
    // queued takes before it looks whether the timer is still there.
    lock (_gate)
    {
      _timer?.Stop();
      _timer?.Dispose();
      _timer = null;
      _runningAware.IsRunning = false;
      _runningAware.IsLongRunning = false;
    }
  }
  #endregion IDISPOSABLE
}
