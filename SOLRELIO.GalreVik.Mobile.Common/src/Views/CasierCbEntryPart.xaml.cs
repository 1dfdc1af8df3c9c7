/*
 * Reusable locker barcode row that a host page configures only through three bindable properties.
 * The host binds CodeBar to its view model's text and supplies both commands; either command stays
 * null, and so does nothing, until the host binds it.
 */
using System.Windows.Input;

namespace SOLRELIO.GalreVik.Mobile.Common.Views;

/// <summary>
/// Locker barcode entry: validating the entry runs GetCasierByCbCommand, the button runs
/// BrowseCasierCommand.
/// </summary>
public partial class CasierCbEntryPart : ContentView
{
    /// <summary>
    /// TwoWay is the default mode, so a scanned or typed code flows back to the host's view model
    /// without the host stating Mode.
    /// </summary>
    public static readonly BindableProperty CodeBarProperty = BindableProperty.Create(nameof(CodeBar),
        typeof(string), typeof(CasierCbEntryPart), null, BindingMode.TwoWay);

    /// <summary>
    /// No default value is given, so the command is null until the host binds it.
    /// </summary>
    public static readonly BindableProperty GetCasierByCbCommandProperty = BindableProperty.Create(nameof(GetCasierByCbCommand),
        typeof(ICommand), typeof(CasierCbEntryPart));

    public static readonly BindableProperty BrowseCasierCommandProperty = BindableProperty.Create(nameof(BrowseCasierCommand),
        typeof(ICommand), typeof(CasierCbEntryPart));

    public string? CodeBar
    {
        get => (string?)GetValue(CodeBarProperty);
        set => SetValue(CodeBarProperty, value);
    }

    public ICommand? GetCasierByCbCommand
    {
        get => (ICommand?)GetValue(GetCasierByCbCommandProperty);
        set => SetValue(GetCasierByCbCommandProperty, value);
    }

    public ICommand? BrowseCasierCommand
    {
        get => (ICommand?)GetValue(BrowseCasierCommandProperty);
        set => SetValue(BrowseCasierCommandProperty, value);
    }

    public CasierCbEntryPart()
    {
        InitializeComponent();
    }
}
