/*
 * Code-behind for a page tied to ReceptionPieceListViewModel by its attribute; construction only
 * builds the markup-declared layout.
 */
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Attributes;
using BelvaLio.ViewModels;

namespace BelvaLio.Views;

[ViewModel(typeof(ReceptionPieceListViewModel))]
public partial class ReceptionPieceListPage : ContentPage
{
    public ReceptionPieceListPage()
    {
        InitializeComponent();
    }
}
