/*
 * Wraps an entry with a caption label and an error label so that one bindable control serves as a
 * text field. Caption fills both the label and the entry placeholder. Text is kept in step both
 * ways: the bindable property is pushed into the entry, and each keystroke is written back. Error
 * shows the first message of a bound list. The binding context is followed so that, when it is a
 * ValidatableViewModelBase, its ErrorsChanged event is hooked on the current context only.
 */
using System.Collections.Generic;
using System.Linq;

using SOLRELIO.GalreVik.Mobile.Common.ViewModels;

using Microsoft.Maui.Controls.Xaml;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.UI;

public partial class TextEntry : ContentView
{
  #region BINDING PROPERTIES
  #region CAPTION
  public static readonly BindableProperty CaptionProperty = BindableProperty.Create(propertyName: nameof(Caption),
    returnType: typeof(string),
    declaringType: typeof(TextEntry),
    defaultValue: null,
    propertyChanged: OnCaptionPropertyChanged);

  static void OnCaptionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
  {
    if (bindable is TextEntry me)
    {
      // Caption appears twice: as the placeholder while the entry is empty, and as the label above
      // it once there is text (see EditEntry_TextChanged).
      me.CaptionLabel.Text = (string)newValue;
      me.EditEntry.Placeholder = (string)newValue;
    }
  }
  public string Caption
  {
    get => (string)GetValue(CaptionProperty);
    set => SetValue(CaptionProperty, value);
  }
  #endregion CAPTION
  #region TEXT
  public static readonly BindableProperty TextProperty = BindableProperty.Create(propertyName: nameof(Text),
    returnType: typeof(string),
    declaringType: typeof(TextEntry),
    defaultValue: null,
    defaultBindingMode: BindingMode.TwoWay,
    propertyChanged: OnTextPropertyChanged);

  static void OnTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
  {
    if (bindable is TextEntry me)
    {
      // Setting the entry raises TextChanged, which writes the same value back to Text; because
      // the value is equal, no second property change fires and the round trip stops.
      me.EditEntry.Text = (string)newValue;
    }
  }
  public string Text
  {
    get => (string)GetValue(TextProperty);
    set => SetValue(TextProperty, value);
  }
  #endregion TEXT
  #region TEXTTRANSFORM
  public static readonly BindableProperty TextTransformProperty = BindableProperty.Create(propertyName: nameof(TextTransform),
    returnType: typeof(Microsoft.Maui.TextTransform),
    declaringType: typeof(TextEntry),
    defaultValue: null,
    propertyChanged: OnTextTransformPropertyChanged);

  static void OnTextTransformPropertyChanged(BindableObject bindable, object oldValue, object newValue)
  {
    if (bindable is TextEntry me)
    {
    }
  }
  public Microsoft.Maui.TextTransform TextTransform
  {
    get => (Microsoft.Maui.TextTransform)GetValue(TextTransformProperty);
    set => SetValue(TextTransformProperty, value);
  }
  #endregion TEXTTRANSFORM
  #region ERROR
  public static readonly BindableProperty ErrorProperty = BindableProperty.Create(propertyName: nameof(Error),
    returnType: typeof(List<string>),
    declaringType: typeof(TextEntry),
    defaultValue: null,
    defaultBindingMode: BindingMode.OneWay,
    propertyChanged: OnErrorPropertyChanged);

  static void OnErrorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
  {
    // Only the first message is shown: ["Required", "Too short"] shows "Required", and an empty
    // list gives null, which hides the label.
    if (bindable is TextEntry me && newValue is List<string> errors)
    {
      string? error = errors!.FirstOrDefault();
      me.ErrorLabel.IsVisible = !string.IsNullOrEmpty(error);
      me.ErrorLabel.Text = error;
    }
    // A null list, as when errors are cleared, hides and empties the label.
    if (bindable is TextEntry me2 && newValue == null)
    {
      me2.ErrorLabel.IsVisible = false;
      me2.ErrorLabel.Text = null;
    }
  }
  public List<string> Error
  {
    get => (List<string>)GetValue(ErrorProperty);
    set => SetValue(ErrorProperty, value);
  }
  #endregion ERROR
  #endregion BINDING PROPERTIES

  #region CTOR
  public TextEntry()
  {
    InitializeComponent();

    // Hooked after InitializeComponent, which creates EditEntry from the XAML.
    EditEntry.TextChanged += EditEntry_TextChanged;
  }
  #endregion CTOR

  #region OVERRIDES
  /// <summary>
  /// The handler is detached from the earlier context, then attached to the new one.
  /// </summary>
  protected override void OnBindingContextChanged()
  {
    base.OnBindingContextChanged();
    if (_validatable != null) _validatable.ErrorsChanged -= Validatable_ErrorsChanged;
    // A context that is not validatable leaves this null, so the next change has nothing to
    // detach.
    _validatable = this.BindingContext as ValidatableViewModelBase;
    if (this.BindingContext is ValidatableViewModelBase validatable)
    {
      validatable.ErrorsChanged += Validatable_ErrorsChanged;
    }
  }

  private ValidatableViewModelBase? _validatable;
  #endregion OVERRIDES

  #region PRIVATE METHOD
  private void Validatable_ErrorsChanged(object? sender, System.ComponentModel.DataErrorsChangedEventArgs e)
  {
  }
  #endregion PRIVATE METHOD

  #region EVENT HANDLER
  private void EditEntry_TextChanged(object? sender, TextChangedEventArgs e)
  {
    if (sender is Entry me)
    {
      // Because this sets Text, typing flows out through the two-way default binding mode.
      Text = e.NewTextValue;
      // The caption label is hidden on empty text, where the placeholder shows the caption
      // instead.
      CaptionLabel.IsVisible = !string.IsNullOrEmpty(e.NewTextValue);
    }
  }
  #endregion EVENT HANDLER
}
