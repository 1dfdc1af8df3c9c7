namespace SOLRELIO.GalreVik.Mobile.Common.Scanning;

/// <summary>
/// A barcode read by the scanner.
/// </summary>
public class StatusEventArgs : EventArgs
{
    public string BarCodeData { get; set; }
}
