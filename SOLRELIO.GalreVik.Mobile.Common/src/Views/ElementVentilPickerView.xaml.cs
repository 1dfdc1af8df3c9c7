using CommunityToolkit.Maui.Views;
using SOLRELIO.GalreVik.Mobile.Common.ViewModels;

namespace SOLRELIO.GalreVik.Mobile.Common.Views;

/// <summary>
/// Dialog view shown by the dialog service under the name "ElementVentilPickerView".
/// </summary>
public partial class ElementVentilPickerView : Popup
{
    public ElementVentilPickerView(ElementVentilPickerViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }
}
