namespace BelvaLio;

/// <summary>
/// The app's resource dictionary, merged last by App.xaml (<c>local:Style</c>).
/// </summary>
public partial class Style : ResourceDictionary
{
    public Style()
    {
        InitializeComponent();
    }
}
