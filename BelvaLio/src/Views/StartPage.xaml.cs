/*
 * Start page; the ViewModel attribute names StartViewModel as the view model linked to it.
 */
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Attributes;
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
