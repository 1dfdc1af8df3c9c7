/*
 * Three attached properties on a Label drive its IsVisible through one rule in SetVisibility. The
 * label is hidden when HideIfEmpty is true and Text is empty, or when IsDynCaption is true and
 * DynCaptionDataText is empty. Each property's change callback reapplies the rule. Only
 * HideIfEmpty also subscribes to the label's PropertyChanged, so edits to Text are tracked only
 * while it is true. Otherwise the rule is reapplied only when one of the three attached properties
 * changes.
 */
using System.ComponentModel;
using Microsoft.Maui.Controls;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Behaviors;

public static class LabelBehavior
{
    // Action → soit Hide → la propriété Label.IsVisible devient false si le Text est null
    // n'est utilisable que sur un Label.
    public static readonly BindableProperty HideIfEmptyProperty = BindableProperty.CreateAttached("HideIfEmpty", typeof(bool), typeof(LabelBehavior),
        false, BindingMode.OneWay, null, OnHideIfEmptyChanged);

    public static bool GetHideIfEmpty(BindableObject view) => (bool)view.GetValue(HideIfEmptyProperty);

    public static void SetHideIfEmpty(BindableObject view, bool value) => view.SetValue(HideIfEmptyProperty, value);

    /// <summary>
    /// Visibility is recomputed before subscribing, so the current text takes effect at once.
    /// Setting the property to false recomputes too, which can make the label visible again.
    /// </summary>
    private static void OnHideIfEmptyChanged(BindableObject view, object oldValue, object newValue)
    {
        if (view is Label label)
        {
            SetVisibility(label);

            if ((bool)newValue)
                label.PropertyChanged += Label_PropertyChanged;
            else
                label.PropertyChanged -= Label_PropertyChanged;
        }
    }

    // Déclenchement de l'action si Label.Text change
    private static void Label_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only the "Text" property name triggers a recompute. All other label property changes are
        // ignored.
        if (sender is Label label && e.PropertyName == "Text")
        {
            SetVisibility(label);
        }
    }

    /// <summary>
    /// When true, the label hides while DynCaptionDataText is null or empty.
    /// </summary>
    public static readonly BindableProperty IsDynCaptionProperty = BindableProperty.CreateAttached("IsDynCaption", typeof(bool), typeof(LabelBehavior),
        false, BindingMode.OneWay, default, OnIsDynCaptionChanged);

    public static bool GetIsDynCaption(BindableObject view) => (bool)view.GetValue(IsDynCaptionProperty);

    public static void SetIsDynCaption(BindableObject view, bool value) => view.SetValue(IsDynCaptionProperty, value);

    private static void OnIsDynCaptionChanged(BindableObject view, object oldValue, object newValue)
    {
        if (view is Label label)
        {
            SetVisibility(label);
        }
    }

    public static readonly BindableProperty DynCaptionDataTextProperty = BindableProperty.CreateAttached("DynCaptionDataText", typeof(string), typeof(LabelBehavior),
        null, BindingMode.OneWay, default, OnDynCaptionDataTextChanged);

    public static string GetDynCaptionDataText(BindableObject view) => (string)view.GetValue(DynCaptionDataTextProperty);

    public static void SetDynCaptionDataText(BindableObject view, string value) => view.SetValue(DynCaptionDataTextProperty, value);

    private static void OnDynCaptionDataTextChanged(BindableObject view, object oldValue, object newValue)
    {
        if (view is Label label)
        {
            SetVisibility(label);
        }
    }

    /// <summary>
    /// IsVisible is always overwritten, replacing any value set elsewhere. Example: HideIfEmpty
    /// true, Text "" gives hide1 true, so the label is hidden. With both flags false it is always
    /// visible.
    /// </summary>
    private static void SetVisibility(Label label)
    {
        var hide1 = GetHideIfEmpty(label) && string.IsNullOrEmpty(label.Text);
        var hide2 = GetIsDynCaption(label) && string.IsNullOrEmpty(GetDynCaptionDataText(label));
        label.IsVisible = !hide1 && !hide2;
    }
}
