/*
 * Drives a DataWedge barcode profile through broadcast intents and passes scans on to the app. The
 * constructor links the receiver's scan event to both OnScanDataCollected and a
 * WeakReferenceMessenger message, then creates and configures the profile. Enable registers the
 * receiver on the current activity and turns the profile on; Disable unregisters it and turns the
 * profile off. _isRegistered tracks registration and also sets PROFILE_ENABLED when SetConfig
 * pushes decoder settings, so SetConfig after Enable keeps the profile on and SetConfig before
 * Enable sends it as off.
 */
using Android.App;
using Android.Content;
using Android.OS;
using CommunityToolkit.Mvvm.Messaging;

using SOLRELIO.GalreVik.Mobile.Common.Scanning;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Message;

namespace SOLRELIO.GalreVik.Mobile.Common.Services
{
    public class NatifScannerService : IScannerService
    {
        private readonly Context _context;
        private readonly DataWedgeReceiver _broadcastReceiver;
        /// <summary>
        /// May be null, for example when no activity is current; Enable then returns early, and
        /// Disable skips unregistering but still disables the profile.
        /// </summary>
        private static Activity CurrentActivity => Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;

        public event EventHandler<StatusEventArgs> OnScanDataCollected = null; 
        /// <summary>
        /// Stops the same receiver from being registered twice and avoids unregistering one that
        /// was never registered.
        /// </summary>
        private bool _isRegistered = false; 

        private static readonly string ACTION_DATAWEDGE_FROM_6_2 = "com.symbol.datawedge.api.ACTION";
        private static readonly string EXTRA_CREATE_PROFILE = "com.symbol.datawedge.api.CREATE_PROFILE";
        private static readonly string EXTRA_SET_CONFIG = "com.symbol.datawedge.api.SET_CONFIG";
        
        /// <summary>
        /// Every configuration bundle carries this name, so all updates go to the same profile.
        /// </summary>
        private static readonly string EXTRA_PROFILE_NAME = "GalreVik Mobile"; 
        /// <summary>
        /// Sent with this package's name as the APP_LIST entry, so the profile covers all
        /// activities of the app.
        /// </summary>
        private static readonly string[] ACTIVITY_LIST = ["*"];

        public NatifScannerService()
        {
            // The application context sends the broadcasts, so sending works without a current
            // activity; only receiver registration needs the activity.
            _context = Android.App.Application.Context;
            _broadcastReceiver = new DataWedgeReceiver();

            // Each scan goes both to event subscribers and to messenger recipients, so a consumer
            // that listens to both gets it twice.
            _broadcastReceiver.ScanDataReceived += (s, scanData) =>
            {
                 System.Console.WriteLine("[SCAN_DEBUG] 2. Le Service Singleton a reçu la data");
                OnScanDataCollected?.Invoke(this, scanData);
                WeakReferenceMessenger.Default.Send(new BarCodeScannedMessage { BarCode = scanData.BarCodeData });
            };

            // Profile setup runs once per instance and sends four broadcasts: one create and three
            // SET_CONFIG updates.
            CreateProfile();
        }

        public void Disable()
        {
            var activity = CurrentActivity;
            if (activity != null && _isRegistered)
            {
                try
                {
                    // Unregistering can throw if the receiver is not registered with this
                    // activity, for example when the current activity changed after Enable; the
                    // error is ignored and the flag is still reset.
                    activity.UnregisterReceiver(_broadcastReceiver);
                }
                catch { }
                _isRegistered = false;
            }
            // Runs even when nothing was unregistered, so the profile is always switched off.
            DisableProfile();
        }

        public void Enable()
        {
            var activity = CurrentActivity;
            if (activity is null) return;
            // Unregisters first so the single receiver instance is never registered twice, which
            // would also be possible on a different activity.
            if (_isRegistered)
            {
                try
                {
                    activity.UnregisterReceiver(_broadcastReceiver);
                }
                catch { }
                _isRegistered = false;
            }

            // Matches the action that CreateProfile gives the INTENT plugin, so DataWedge output
            // reaches this receiver.
            var filter = new IntentFilter(DataWedgeReceiver.IntentAction);
            filter.AddCategory(DataWedgeReceiver.IntentCategory);
            
            // Exported so broadcasts from DataWedge, a separate app, can reach the receiver.
            activity.RegisterReceiver(_broadcastReceiver, filter, ReceiverFlags.Exported);
            _isRegistered = true;
            EnableProfile();
        }


        public void Read()
        {
            throw new NotSupportedException();
        }

        public void SetConfig(IScannerConfig scannerConfig)
        {
            // Throws InvalidCastException for any other IScannerConfig implementation.
            var zebraConfiguration = (ZebraScannerConfig)scannerConfig;

            var parentBundle = new Bundle();
            parentBundle.PutString("PROFILE_NAME", EXTRA_PROFILE_NAME);
            // Mirrors registration: "true" after Enable and "false" before Enable or after
            // Disable.
            parentBundle.PutString("PROFILE_ENABLED", _isRegistered.ToString().ToLower());
            parentBundle.PutString("CONFIG_MODE", "UPDATE");

            var bMain = new Bundle();
            bMain.PutString("scanner_input_enabled", "true");
            bMain.PutString("scanner_selection", "auto");
            
            bMain.PutString("upcean_security_level", "0");
            bMain.PutString("upcean_supplemental_mode", "none");
            bMain.PutString("upcean_supplemental_redundancy", "0");

            // bool.ToString gives "True" or "False"; lowering it yields the "true" or "false"
            // strings sent to DataWedge.
            bMain.PutString("decoder_ean8", zebraConfiguration.IsEAN8.ToString().ToLower());
            bMain.PutString("decoder_code39", zebraConfiguration.IsCode39.ToString().ToLower());
            bMain.PutString("decoder_code128", zebraConfiguration.IsCode128.ToString().ToLower());
            bMain.PutString("decoder_upca", zebraConfiguration.IsUPCA.ToString().ToLower());
            bMain.PutString("decoder_upce0", zebraConfiguration.IsUPCE0.ToString().ToLower());
            bMain.PutString("decoder_upce1", zebraConfiguration.IsUPCE1.ToString().ToLower());
            bMain.PutString("decoder_d2of5", zebraConfiguration.IsD2of5.ToString().ToLower());
            bMain.PutString("decoder_i2of5", zebraConfiguration.IsI2of5.ToString().ToLower());
            bMain.PutString("decoder_aztec", zebraConfiguration.IsAztec.ToString().ToLower());
            bMain.PutString("decoder_pdf417", zebraConfiguration.IsPDF417.ToString().ToLower());
            bMain.PutString("decoder_qrcode", zebraConfiguration.IsQRCode.ToString().ToLower());

            // When IsEAN13 is false, no EAN-13 key is sent. The decoders above differ: they always
            // send true or false.
            if (zebraConfiguration.IsEAN13)
            {
                bMain.PutString("decoder_ean13", "true");
                bMain.PutString("decoder_ean13_check_digit", "true");
                bMain.PutString("decoder_ean13_full_length", "true");
                bMain.PutString("decoder_ean13_convert_to_isbn", "false");
                bMain.PutString("decoder_ean13_convert_to_issn", "false");
                bMain.PutString("ean13_bookland", "false");
                bMain.PutString("ean13_bookland", "false");
            }

            if (zebraConfiguration.IsI2of5)
            {
                // These are sent as ints, not strings, and only when I2of5 is enabled.
                bMain.PutInt("decoder_i2of5_length1", 4);
                bMain.PutInt("decoder_i2of5_length2", 55);
            }

            var bPlugins = new Bundle();
            bPlugins.PutString("PLUGIN_NAME", "BARCODE");
            bPlugins.PutBundle("PARAM_LIST", bMain);

            // The PLUGIN_CONFIG list holds a single BARCODE plugin bundle.
            var parcelable = new Android.Runtime.JavaList<IParcelable> { bPlugins };
            
            parentBundle.PutParcelableArrayList("PLUGIN_CONFIG", parcelable);

            var bundleApp = new Bundle();
            bundleApp.PutString("PACKAGE_NAME", Android.App.Application.Context.PackageName);
            bundleApp.PutStringArray("ACTIVITY_LIST", ACTIVITY_LIST);
            parentBundle.PutParcelableArray("APP_LIST", new IParcelable[] { bundleApp });

            SendDataWedgeIntentWithExtra(ACTION_DATAWEDGE_FROM_6_2, EXTRA_SET_CONFIG, parentBundle);
        }

         /// <summary>
         /// Changes only the enabled flag of the existing profile; plugin settings stay as they
         /// are.
         /// </summary>
         void EnableProfile()
         {
             var bMain = new Bundle();
             bMain.PutString("PROFILE_NAME", EXTRA_PROFILE_NAME);
             bMain.PutString("PROFILE_ENABLED", "true");
             bMain.PutString("CONFIG_MODE", "UPDATE");

             SendDataWedgeIntentWithExtra(ACTION_DATAWEDGE_FROM_6_2, EXTRA_SET_CONFIG, bMain);            
         }

        void DisableProfile()
        {
            var bMain = new Bundle();
            bMain.PutString("PROFILE_NAME", EXTRA_PROFILE_NAME);
            bMain.PutString("PROFILE_ENABLED", "false");
            bMain.PutString("CONFIG_MODE", "UPDATE");

            SendDataWedgeIntentWithExtra(ACTION_DATAWEDGE_FROM_6_2, EXTRA_SET_CONFIG, bMain);
        }

        void CreateProfile()
        {
            // CREATE_PROFILE takes the profile name as a string extra, hence the string overload.
            SendDataWedgeIntentWithExtra(ACTION_DATAWEDGE_FROM_6_2, EXTRA_CREATE_PROFILE, EXTRA_PROFILE_NAME);

            // BARCODE PLUGIN
            var bPluginsBarcode = new Bundle();
            bPluginsBarcode.PutString("PLUGIN_NAME", "BARCODE");
            // Combined with the empty PARAM_LIST below, this resets the barcode plugin before any
            // SetConfig call sets decoders.
            bPluginsBarcode.PutString("RESET_CONFIG", "true");

            var bMainBarcode = new Bundle(); // Empty for default features, we rely only on RESET_CONFIG
            bPluginsBarcode.PutBundle("PARAM_LIST", bMainBarcode);

            var parcelable = new Android.Runtime.JavaList<IParcelable> { bPluginsBarcode };

            var bConfig = new Bundle();
            bConfig.PutString("PROFILE_NAME", EXTRA_PROFILE_NAME);
            bConfig.PutString("PROFILE_ENABLED", "true");
            bConfig.PutString("CONFIG_MODE", "UPDATE");
            bConfig.PutParcelableArrayList("PLUGIN_CONFIG", parcelable);

            var bundleApp = new Bundle();
            bundleApp.PutString("PACKAGE_NAME", Android.App.Application.Context.PackageName);
            bundleApp.PutStringArray("ACTIVITY_LIST", ACTIVITY_LIST);
            // The first SET_CONFIG also links the profile to this app through APP_LIST.
            bConfig.PutParcelableArray("APP_LIST", new IParcelable[] { bundleApp });

            SendDataWedgeIntentWithExtra(ACTION_DATAWEDGE_FROM_6_2, EXTRA_SET_CONFIG, bConfig);

            var bPluginsIntent = new Bundle();
            bPluginsIntent.PutString("PLUGIN_NAME", "INTENT");
            bPluginsIntent.PutString("RESET_CONFIG", "true");

            var bMainIntent = new Bundle();
            bMainIntent.PutString("intent_output_enabled", "true");
            // Same action as the IntentFilter built in Enable, which ties DataWedge's intent
            // output to the registered receiver.
            bMainIntent.PutString("intent_action", DataWedgeReceiver.IntentAction);
            bMainIntent.PutString("intent_delivery", "2");

            bPluginsIntent.PutBundle("PARAM_LIST", bMainIntent);
            var parcelableIntents = new Android.Runtime.JavaList<IParcelable> { bPluginsIntent };

            // bConfig is reused. This call replaces PLUGIN_CONFIG, so each send configures one
            // plugin while the profile name, mode and APP_LIST stay the same.
            bConfig.PutParcelableArrayList("PLUGIN_CONFIG", parcelableIntents);

            SendDataWedgeIntentWithExtra(ACTION_DATAWEDGE_FROM_6_2, EXTRA_SET_CONFIG, bConfig);

            // KEYSTROKE PLUGIN
            var bPluginsKeystroke = new Bundle();
            bPluginsKeystroke.PutString("PLUGIN_NAME", "KEYSTROKE");
            bPluginsKeystroke.PutString("RESET_CONFIG", "true");

            var bMainKeystroke = new Bundle();
            // Turns keystroke output off so scan data arrives only through intents and is not also
            // typed into the focused field.
            bMainKeystroke.PutString("keystroke_output_enabled", "false");

            bPluginsKeystroke.PutBundle("PARAM_LIST", bMainKeystroke);
            var parcelableKeystroke = new Android.Runtime.JavaList<IParcelable> { bPluginsKeystroke };

            bConfig.PutParcelableArrayList("PLUGIN_CONFIG", parcelableKeystroke);

            SendDataWedgeIntentWithExtra(ACTION_DATAWEDGE_FROM_6_2, EXTRA_SET_CONFIG, bConfig);
        }

        /// <summary>
        /// Sends the broadcast without waiting; no result from DataWedge is read.
        /// </summary>
        private void SendDataWedgeIntentWithExtra(string action, string extraKey, Bundle extras)
        {
            var dwIntent = new Intent();
            dwIntent.SetAction(action);
            dwIntent.PutExtra(extraKey, extras);
            _context.SendBroadcast(dwIntent);
        }

        /// <summary>
        /// Same as the Bundle overload, but for extras whose value is a plain string.
        /// </summary>
        private void SendDataWedgeIntentWithExtra(string action, string extraKey, string extraValue)
        {
            var dwIntent = new Intent();
            dwIntent.SetAction(action);
            dwIntent.PutExtra(extraKey, extraValue);
            _context.SendBroadcast(dwIntent);
        }
    }
}
