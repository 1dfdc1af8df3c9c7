namespace SOLRELIO.GalreVik.Mobile.Common.Scanning;

/// <summary>
/// Symbologies decoded by a Zebra scanner through its DataWedge profile; all off by default.
/// </summary>
public class ZebraScannerConfig : IScannerConfig
{
    public bool IsEAN13 { get; set; }
    public bool IsEAN8 { get; set; }
    public bool IsCode39 { get; set; }
    public bool IsCode128 { get; set; }
    public bool IsUPCA { get; set; }
    public bool IsUPCE0 { get; set; }
    public bool IsUPCE1 { get; set; }
    public bool IsD2of5 { get; set; }
    public bool IsI2of5 { get; set; }
    public bool IsAztec { get; set; }
    public bool IsPDF417 { get; set; }
    public bool IsQRCode { get; set; }
}
