/*
 * Content page tagged with a ViewModel attribute naming BrowseInvCasiersViewModel; its constructor
 * only loads the XAML layout.
 */
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Attributes;
using BelvaLio.ViewModels;

namespace BelvaLio.Views;

[ViewModel(typeof(BrowseInvCasiersViewModel))]
public partial class BrowseInvCasiersPage : ContentPage
{
    public BrowseInvCasiersPage()
    {
        InitializeComponent();
    }
}
