using BelvaLio.Helpers;
using BelvaLio.ViewModels;
using BelvaLio.ViewModels.Interfaces;

namespace BelvaLio.Views
{
    [SOLRELIO.GalreVik.Mobile.Common.Vmmv.Attributes.ViewModel(typeof(ArticleViewModel))]
    public partial class ArticlePage : ContentPage
    {

    }
}
