using SOLRELIO.GalreVik.Mobile.Common.Vmmv.Attributes;
using BelvaLio.ViewModels;

namespace BelvaLio.Views;

[ViewModel(typeof(StartViewModel))]
public partial class StartPage : ContentPage
{
    public StartPage()
    {
        InitializeComponent();
    }
}
