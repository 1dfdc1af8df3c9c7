namespace SOLRELIO.GalreVik.Mobile.Common.Scanning;

/// <summary>
/// Configuration of a scanner, given to IScannerService.SetConfig; each scanner has its own kind.
/// </summary>
public interface IScannerConfig;
