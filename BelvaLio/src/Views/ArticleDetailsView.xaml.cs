/*
 * Shows an article's details in a popup whose XAML bindings read from the constructor-supplied
 * view model.
 */
using CommunityToolkit.Maui.Views;
using BelvaLio.ViewModels;

namespace BelvaLio.Views
{
    public partial class ArticleDetailsView : Popup
    {
        public ArticleDetailsView(ArticleDetailsViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
        }
    }
}
