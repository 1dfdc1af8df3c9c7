namespace SOLRELIO.GalreVik.Mobile.Common;

/// <summary>
/// The converter and formatter instances that the app's XAML and code look up by key; merged into
/// the application resources by App.xaml.
/// </summary>
public partial class CommonApp : ResourceDictionary
{
    public CommonApp()
    {
        InitializeComponent();
    }
}
