using SOLRELIO.GalreVik.Mobile.Common.Vmmv.Attributes;
using BelvaLio.ViewModels;

namespace BelvaLio.Views
{

    [ViewModel(typeof(HomeViewModel))]
    public partial class HomePage : ContentPage
    {
       
        public HomePage()
        {
            // Builds the XAML controls; anything touching them must run after this.
            InitializeComponent();
        }
         
    }

}
