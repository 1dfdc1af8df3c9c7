/*
 * An attached bool EnableGoBackButton on a ContentPage replaces the page's Shell back-button
 * behavior with a new one whose IsEnabled and IsVisible both equal the value. This discards any
 * command set earlier.
 */
using Microsoft.Maui.Controls;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Behaviors;

public static class ShellBehaviors
{
    /// <summary>
    /// The default is true. The change callback runs only when the value actually changes, so a
    /// page that never sets it keeps its existing back-button behavior.
    /// </summary>
    public static readonly BindableProperty EnableGoBackButtonProperty =
        BindableProperty.CreateAttached(
            "EnableGoBackButton",
            typeof(bool),
            typeof(ShellBehaviors),
            true,
            propertyChanged: OnEnableGoBackButtonChanged);

    private static void OnEnableGoBackButtonChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ContentPage page && newValue is bool enable)
        {
            Shell.SetBackButtonBehavior(bindable, new BackButtonBehavior { IsEnabled = enable, IsVisible = enable });
        }
    }

    public static bool GetEnableGoBackButton(BindableObject view) => (bool)view.GetValue(EnableGoBackButtonProperty);
    public static void SetEnableGoBackButton(BindableObject view, bool value) => view.SetValue(EnableGoBackButtonProperty, value);
}
