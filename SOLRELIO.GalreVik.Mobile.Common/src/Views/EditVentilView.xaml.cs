using CommunityToolkit.Maui.Views;
using SOLRELIO.GalreVik.Mobile.Common.ViewModels;

namespace SOLRELIO.GalreVik.Mobile.Common.Views;

/// <summary>
/// Dialog view shown by the dialog service under the name "EditVentilView".
/// </summary>
public partial class EditVentilView : Popup
{
    public EditVentilView(EditVentilViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }
}
