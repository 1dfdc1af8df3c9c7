/*
 * Attached properties for MAUI Entry controls. OnFocus hooks one shared static handler to
 * Entry.Focused when set to any value other than None, and unhooks it when set back to None. The
 * handler waits 100 ms, then reads the OnFocus value as it stands at that moment and either clears
 * the text or selects all of it. Decimals and IsSigned only store an int and a bool on any
 * bindable object. Their getters and setters hold no other logic.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Behaviors;

/// <summary>
/// Action applied to an Entry when it gains focus. None (0) is the attached property's default and
/// unhooks the focus handler.
/// </summary>
public enum OnFocusAction
{
    None = 0,
    Clear,
    SelectAll,
}

public static class EntryBehavior
{
    #region OnFocus

    public static readonly BindableProperty OnFocusProperty = BindableProperty.CreateAttached("OnFocus", typeof(OnFocusAction), typeof(EntryBehavior),
        OnFocusAction.None, BindingMode.OneWay, null, OnOnFocusChanged);

    public static OnFocusAction GetOnFocus(BindableObject view)
        => (OnFocusAction)view.GetValue(OnFocusProperty);

    public static void SetOnFocus(BindableObject view, OnFocusAction value)
        => view.SetValue(OnFocusProperty, value);

    /// <summary>
    /// Only an Entry reacts. On any other view the value is stored and ignored. Every non-None
    /// value subscribes, and None unsubscribes.
    /// </summary>
    private static void OnOnFocusChanged(BindableObject view, object oldValue, object newValue)
    {
        if (view is Entry entry)
        {
            if ((OnFocusAction)newValue != OnFocusAction.None)
            {
                entry.Focused += Element_Focused;
            }
            else
            {
                entry.Focused -= Element_Focused;
            }
        }
    }

    /// <summary>
    /// The 100 ms delay makes the action run after the focus event has returned. The value is read
    /// after the delay, so a switch to None during it means nothing happens.
    /// </summary>
    private static async void Element_Focused(object sender, FocusEventArgs e)
    {
        await Task.Delay(100);
        if (sender is Entry entry)
        {
            var action = GetOnFocus(entry);
            switch (action)
            {
                case OnFocusAction.Clear:
                    entry.Text = null;
                    break;
                case OnFocusAction.SelectAll:
                    // False for null or empty text. For "12.5" the cursor goes to 0 and 4
                    // characters are selected.
                    if (entry.Text?.Length > 0)
                    {
                        entry.CursorPosition = 0;
                        entry.SelectionLength = entry.Text?.Length ?? 0;
                    }
                    break;
            }
        }
    }

    #endregion
    // ---------------------------------------


    #region Decimals

    public static readonly BindableProperty DecimalsProperty = BindableProperty.CreateAttached("DecimalsProperty", typeof(int), typeof(EntryBehavior),
        0);

    /// <summary>
    /// Default is 0.
    /// </summary>
    public static int GetDecimals(BindableObject view)
        => (int)view.GetValue(DecimalsProperty);

    public static void SetDecimals(BindableObject view, int value)
        => view.SetValue(DecimalsProperty, value);

    #endregion
    // ---------------------------------------

    #region IsSigned

    public static readonly BindableProperty IsSignedProperty = BindableProperty.CreateAttached("IsSignedProperty", typeof(bool), typeof(EntryBehavior),
        false);

    public static bool GetIsSigned(BindableObject view)
        => (bool)view.GetValue(IsSignedProperty);

    public static void SetIsSigned(BindableObject view, bool value)
        => view.SetValue(IsSignedProperty, value);

    #endregion
    // ---------------------------------------
}
