/*
 * Single-choice picker dialog. Opening it fills the title and item list from the parameters, and
 * any change of the selection closes the dialog at once with the chosen item's Id and Code. Close
 * returns null instead.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

public partial class ElementVentilPickerViewModel : ObservableObject, IDialogAware
{
    [ObservableProperty] string _title;
    [ObservableProperty] string _message;
    [ObservableProperty] IList<ElementVentil> _items = new List<ElementVentil>();
    [ObservableProperty] ElementVentil _selectedItem;

    public ElementVentilPickerViewModel()
    {
    }

    public event Action<IDialogParameters>? RequestClose;

    [RelayCommand]
    void Close()
    {
        RequestClose?.Invoke(null);
    }

    public bool CanCloseDialog => RequestClose != null;

    public void OnDialogClosed()
    {

    }

    public async Task OnDialogOpened(IDialogParameters parameters)
    {
        if (!parameters.ContainsKey("Items"))
            throw new InvalidOperationException("Parameter expected on OnNavigateTo.");

        Title = parameters.GetValue<string>("Title");
        // A present "Items" key holding null becomes an empty list.
        Items = parameters.GetValue<IList<ElementVentil>>("Items") ?? new List<ElementVentil>();
    }

    partial void OnSelectedItemChanged(ElementVentil value)
    {
        SelectedItemChanged();
    }

    void SelectedItemChanged()
    {
        // A selection set to null also closes the dialog, with a null Id and an empty Code.
        var p = new DialogParameters
        {
            { "Id", SelectedItem?.Id },
            { "Code", SelectedItem?.Code ?? string.Empty },
        };
        RequestClose?.Invoke(p);
    }
}
