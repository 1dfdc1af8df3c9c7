namespace SOLRELIO.GalreVik.Mobile.Common.Views;

/// <summary>
/// Footer of the entry pages: the application's name and version.
/// </summary>
public partial class AppFooterPart : ContentView
{
    public AppFooterPart()
    {
        InitializeComponent();
        AppVersionLabel.Text = $"{AppInfo.Current.Name} {AppInfo.Current.VersionString}";
    }
}
