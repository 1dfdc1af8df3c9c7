/*
 * Declares CreateArticleViewModel as this page's view model through the ViewModel attribute; the
 * constructor only loads the XAML.
 */
using SOLRELIO.GalreVik.Mobile.Common.ViewModels;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Attributes;

namespace SOLRELIO.GalreVik.Mobile.Common.Views;

[ViewModel(typeof(CreateArticleViewModel))]
public partial class CreateArticlePage : ContentPage
{
    public CreateArticlePage()
    {
        InitializeComponent();
    }
}
