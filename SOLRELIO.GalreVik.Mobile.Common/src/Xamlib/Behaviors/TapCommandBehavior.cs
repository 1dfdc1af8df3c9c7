/*
 * Lets any View get tap handling from bindable properties. Setting Command reuses the view's first
 * TapGestureRecognizer or adds a new one, then assigns the command to it. Setting Command from a
 * value to null removes that first recognizer again. CommandParameter is copied onto the same
 * recognizer. Every path casts the target to View, so a non-View target throws
 * InvalidCastException.
 */
using System.Linq;
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Behaviors;

/// <summary>
/// Behavior to enable a TapGestureRecognizer inside a <see cref="Grid"/> or other <see cref="View"/> subtype.
/// A default TapGestureRecognizer will be added and your <see cref="CommandProperty"/> will be set.
/// </summary>
public static class TapCommandBehavior
{
    /// <summary>
    /// The default is null.
    /// </summary>
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create("Command", typeof(ICommand), typeof(TapCommandBehavior), default,
            propertyChanged: OnCommandChanged);

    public static ICommand GetCommand(BindableObject view) => (ICommand)view.GetValue(CommandProperty);
    public static void SetCommand(BindableObject view, ICommand value) => view.SetValue(CommandProperty, value);

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create("CommandParameter", typeof(object), typeof(TapCommandBehavior), default,
            propertyChanged: OnCommandParameterChanged);

    public static object GetCommandParameter(BindableObject view) => view.GetValue(CommandParameterProperty);
    public static void SetCommandParameter(BindableObject view, object value) => view.SetValue(CommandParameterProperty, value);

    /// <summary>
    /// Going from a command to null removes the recognizer. A new ICommand is placed on the
    /// existing or newly added one. Null replacing null does nothing.
    /// </summary>
    private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != null && newValue == null)
        {
            RemoveTapGestureRecognizer(bindable);
        }
        else if (newValue is ICommand command)
        {
            var tapGestureRecognizer = EnsureTapGestureRecognizer(bindable);
            tapGestureRecognizer.Command = command;
        }
    }

    /// <summary>
    /// Runs for every change, null included, and creates the recognizer if needed. Setting the
    /// parameter before the command works because the command later reuses the same recognizer.
    /// </summary>
    private static void OnCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var tapGestureRecognizer = EnsureTapGestureRecognizer(bindable);
        tapGestureRecognizer.CommandParameter = newValue;
    }

    /// <summary>
    /// Searches for the first TapGestureRecognizer, so one declared in XAML is reused and its
    /// Command overwritten rather than a second one being added.
    /// </summary>
    private static TapGestureRecognizer EnsureTapGestureRecognizer(BindableObject bindable)
    {
        var view =  (View)bindable;
        var tapGestureRecognizer = (TapGestureRecognizer)view.GestureRecognizers.FirstOrDefault(r => r is TapGestureRecognizer);
        if (tapGestureRecognizer == null)
        {
            tapGestureRecognizer = new TapGestureRecognizer();
            view.GestureRecognizers.Add(tapGestureRecognizer);
        }
        return tapGestureRecognizer;
    }

    /// <summary>
    /// Only the first TapGestureRecognizer is removed. A recognizer declared in XAML and reused by
    /// Ensure is removed as well.
    /// </summary>
    private static void RemoveTapGestureRecognizer(BindableObject bindable)
    {
        var view = (View)bindable;
        var tapGestureRecognizer = (TapGestureRecognizer)view.GestureRecognizers.FirstOrDefault(r => r is TapGestureRecognizer);
        if (tapGestureRecognizer != null)
        {
            view.GestureRecognizers.Remove(tapGestureRecognizer);
        }
    }
}
/* USAGE:
       <Grid Grid.Column="2" Grid.Row="2"  behaviors:TapCommandBehavior.Command="{Binding ShowDropDownModel}" BackgroundColor="White">
           <Grid.GestureRecognizers>
               <PointerGestureRecognizer PointerEntered="OnPointerEnterOut" PointerExited="OnPointerEnterOut"></PointerGestureRecognizer>
           </Grid.GestureRecognizers>
           <Image Grid.Column="0" Grid.Row="1" Source="open.png" Margin="2" ></Image>
       </Grid>
 */
