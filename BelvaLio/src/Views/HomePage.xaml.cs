/*
 * A content page whose ViewModel attribute names HomeViewModel.
 */
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Attributes;
using BelvaLio.ViewModels;

namespace BelvaLio.Views
{

    [ViewModel(typeof(HomeViewModel))]
    public partial class HomePage : ContentPage
    {
       
        public HomePage()
        {
            // Builds the controls declared in this page's XAML.
            InitializeComponent();
        }
         
    }

}
