using Android.Content;

namespace SOLRELIO.GalreVik.Mobile.Common.Scanning;

/// <summary>
/// Receives the barcodes that the DataWedge profile broadcasts with IntentAction
/// (NatifScannerService creates that profile and registers this receiver).
/// </summary>
public class DataWedgeReceiver : BroadcastReceiver
{
    public static readonly string IntentAction = "solrelio.galrevik.mobile.SCAN";
    public static readonly string IntentCategory = "android.intent.category.DEFAULT";

    /// <summary>
    /// Extra of the DataWedge intent output that holds the decoded data.
    /// </summary>
    private static readonly string EXTRA_DATA_STRING = "com.symbol.datawedge.data_string";

    public event EventHandler<StatusEventArgs> ScanDataReceived;

    public override void OnReceive(Context? context, Intent? intent)
    {
        System.Console.WriteLine("[SCAN_DEBUG] 1. Le DataWedgeReceiver a reçu le scan");
        ScanDataReceived?.Invoke(this, new StatusEventArgs { BarCodeData = intent?.GetStringExtra(EXTRA_DATA_STRING) });
    }
}
