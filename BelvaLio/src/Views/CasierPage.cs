/*
 * A MAUI content page, marked with an attribute naming CasierViewModel, whose constructor only
 * loads its XAML layout.
 */
namespace BelvaLio.Views;
using BelvaLio.Properties;
using BelvaLio.ViewModels;
using BelvaLio.Components.Indicator;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Attributes;
using SOLRELIO.GalreVik.Mobile.Common.Xamlib.Behaviors;
using SOLRELIO.GalreVik.Mobile.Common.Views;
using Microsoft.Maui.Platform;

[ViewModel(typeof(CasierViewModel))]
public partial class CasierPage : ContentPage
{
	public CasierPage()
    {
        // Code that touches named XAML elements must come after this call.
        InitializeComponent();
    }

}
