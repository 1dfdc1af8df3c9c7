using CommunityToolkit.Maui.Views;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.ViewModels;

namespace SOLRELIO.GalreVik.Mobile.Common.Views;

/// <summary>
/// Dialog view shown by the dialog service under the name "EditSerialLotView".
/// </summary>
public partial class EditSerialLotView : Popup
{
    public EditSerialLotView(EditSerialLotViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }

    /// <summary>
    /// A chosen row fills the fields through ItemTappedCommand; the selection is then cleared so
    /// the same row can be chosen again.
    /// </summary>
    private void OnItemSelected(object? sender, SelectionChangedEventArgs e)
    {
        if (e.CurrentSelection.FirstOrDefault() is SerialLotQu item && BindingContext is EditSerialLotViewModel vm)
        {
            vm.ItemTappedCommand.Execute(item);
            ((CollectionView)sender!).SelectedItem = null;
        }
    }
}
