/*
 * MAUI page paired with CloseArticleViewModel through the ViewModel attribute.
 */
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Attributes;

using BelvaLio.ViewModels;

using Microsoft.Maui.Controls;

namespace BelvaLio.Views;

[ViewModel(typeof(CloseArticleViewModel))]
public partial class CloseArticlePage : ContentPage {
    public CloseArticlePage() {
        // Loads the controls declared in the page's XAML.
        InitializeComponent();
    }
}
