/*
 * Content page marked with the ViewModel attribute naming ArticleViewModel; construction only
 * loads its XAML layout.
 */
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Attributes;
using Microsoft.Extensions.DependencyInjection;
using System.Text.Json;

using Common;

using BelvaLio.ViewModels;

namespace BelvaLio.Views;

[ViewModel(typeof(ArticleViewModel))]
public partial class ArticlePage : ContentPage
{
    
    public ArticlePage()
    {
        // Builds the controls declared in the paired XAML file.
        InitializeComponent();
    }
}
