/*
 * Reusable search row that a host page configures only through three bindable properties. The host
 * binds Search to its view model's text and supplies both commands; either command stays null, and
 * so does nothing, until the host binds it.
 */
using System.Windows.Input;

namespace SOLRELIO.GalreVik.Mobile.Common.Views;

/// <summary>
/// Article search entry: validating the entry runs SearchArticleCommand, the button runs
/// BrowseArticleCommand.
/// </summary>
public partial class ArticleSearchEntryPart : ContentView
{
    /// <summary>
    /// TwoWay is the default mode, so a plain binding on Search writes the typed text back to the
    /// host's view model without the host stating Mode.
    /// </summary>
    public static readonly BindableProperty SearchProperty = BindableProperty.Create(nameof(Search),
        typeof(string), typeof(ArticleSearchEntryPart), null, BindingMode.TwoWay);

    /// <summary>
    /// No default value is given, so the command is null until the host binds it.
    /// </summary>
    public static readonly BindableProperty SearchArticleCommandProperty = BindableProperty.Create(nameof(SearchArticleCommand),
        typeof(ICommand), typeof(ArticleSearchEntryPart));

    public static readonly BindableProperty BrowseArticleCommandProperty = BindableProperty.Create(nameof(BrowseArticleCommand),
        typeof(ICommand), typeof(ArticleSearchEntryPart));

    public string? Search
    {
        get => (string?)GetValue(SearchProperty);
        set => SetValue(SearchProperty, value);
    }

    public ICommand? SearchArticleCommand
    {
        get => (ICommand?)GetValue(SearchArticleCommandProperty);
        set => SetValue(SearchArticleCommandProperty, value);
    }

    public ICommand? BrowseArticleCommand
    {
        get => (ICommand?)GetValue(BrowseArticleCommandProperty);
        set => SetValue(BrowseArticleCommandProperty, value);
    }

    public ArticleSearchEntryPart()
    {
        InitializeComponent();
    }
}
