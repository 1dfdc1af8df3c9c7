namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Theme;

/// <summary>
/// The shared colours, thicknesses and styles of the mobile apps; merged into the application
/// resources by App.xaml.
/// </summary>
public partial class SolrelioStyle : ResourceDictionary
{
    public SolrelioStyle()
    {
        InitializeComponent();
    }
}
