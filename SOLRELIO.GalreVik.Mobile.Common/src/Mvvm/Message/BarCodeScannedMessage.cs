namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Message;

/// <summary>
/// Sent through the messenger for every code the scanner reads.
/// </summary>
public class BarCodeScannedMessage
{
    public string BarCode { get; set; }
}
