/*
 * A Behavior on an InputView that runs TextChangedCommand with the new text on each change, but
 * only when CanExecute returns true for that text. A Behavior does not inherit its view's
 * BindingContext, so each context change on the view is copied into the behavior, which lets a
 * binding on TextChangedCommand resolve. Detaching unhooks both events and clears that copied
 * context.
 */
using System;
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Behaviors;

public class TextChangedBehavior : Behavior<InputView>
{
    public static readonly BindableProperty TextChangedCommandProperty =
        BindableProperty.Create("TextChangedCommand", typeof(ICommand), typeof(TextChangedBehavior));

    public ICommand TextChangedCommand
    {
        get => (ICommand)GetValue(TextChangedCommandProperty);
        set => SetValue(TextChangedCommandProperty, value);
    }

    protected override void OnAttachedTo(InputView bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.BindingContextChanged += OnBindingContextChanged;
        bindable.TextChanged += OnTextChanged;
    }

    protected override void OnDetachingFrom(InputView bindable)
    {
        base.OnDetachingFrom(bindable);
        bindable.BindingContextChanged -= OnBindingContextChanged;
        bindable.TextChanged -= OnTextChanged;
        this.BindingContext = null;
    }

    private void OnBindingContextChanged(object sender, EventArgs e)
    {
        // A null context is skipped, so the previous one stays until detach.
        if (sender is BindableObject bindable && bindable.BindingContext != null)
        {
            // Assurez-vous que le contexte de liaison est correctement propagé
            this.BindingContext = bindable.BindingContext;
        }
    }

    private void OnTextChanged(object sender, TextChangedEventArgs e)
    {
        // Comparing with true also covers a null command. The same new text goes to both
        // CanExecute and Execute.
        if (TextChangedCommand?.CanExecute(e.NewTextValue) == true)
        {
            TextChangedCommand.Execute(e.NewTextValue);
        }
    }
}
