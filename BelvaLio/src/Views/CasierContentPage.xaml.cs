/*
 * Code-behind for a page tied to CasierContentViewModel, where a toolbar button toggles a search
 * control in the Shell title bar.
 */
using BelvaLio.ViewModels;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Attributes;
namespace BelvaLio.Views;

[ViewModel(typeof(CasierContentViewModel))]
public partial class CasierContentPage
{
    private bool _searchVisible;
    
    public CasierContentPage()
    {
        InitializeComponent();
    }

    void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        _searchVisible = !_searchVisible;
        // Null removes the custom title view; focus then follows the new visibility.
        Shell.SetTitleView(this, _searchVisible ? Search : null);

        if (_searchVisible)
        {
            Search.Focus();
        }
        else
        {
            Search.Unfocus();
        }
    }
}
