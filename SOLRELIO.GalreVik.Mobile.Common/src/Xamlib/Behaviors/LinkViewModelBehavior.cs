/*
 * Attaching this behavior to a ContentPage reads the ViewModelAttribute on the page's class. It
 * resolves that type from the services of the current Application, which must implement
 * IServicesAware, and sets the result as the page's BindingContext. If the context then implements
 * IGoBackAware, the Shell back button is given a command that awaits its Return. Detaching clears
 * the page's BindingContext.
 */
using System;
using System.Reflection;
using CommunityToolkit.Mvvm.Input;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Attributes;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Core;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using Microsoft.Maui.Controls;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Behaviors;

public class LinkViewModelBehavior : Behavior<ContentPage>
{
    private Type _vmType = null;
    private ContentPage _page;

    protected override void OnAttachedTo(ContentPage bindable)
    {
        base.OnAttachedTo(bindable);

        _page = bindable;

        // Obtenir le ViewModel à partir de l'attribut
        var vmAttr = _page.GetType().GetCustomAttribute<ViewModelAttribute>();
        // With no attribute or no type, the page is left untouched, including its back button.
        if (vmAttr?.ViewModelType == null)
        {
            System.Diagnostics.Debug.WriteLine("[LinkViewModelBehavior] No ViewModelAttribute found.");
            return;
        }
        _vmType = vmAttr.ViewModelType;

        // An application without IServicesAware is a hard error. Null Services only logs and
        // returns.
        if (Application.Current is not IServicesAware serviceAwereApp)
            throw new Exception("The application should implement the [IServiceAware] interface");
        var services = serviceAwereApp.Services;
        if (services == null)
        {
            System.Diagnostics.Debug.WriteLine("[LinkViewModelBehavior] MauiContext.Services is not ready.");
            return;
        }

        // Résoudre via DI
        var vm = services.GetService(_vmType);
        if (vm != null)
        {
            _page.BindingContext = vm;
        }
        else
        {
            System.Diagnostics.Debug.WriteLine($"[LinkViewModelBehavior] Failed to resolve {_vmType.FullName} from DI.");
        }

        // GoBack
        if (bindable.BindingContext is IGoBackAware aware)
        {
            // This tests the page's BindingContext as it stands. If resolution failed, that is
            // whatever context the page already had.
            var back = new BackButtonBehavior { Command = new AsyncRelayCommand(aware.Return) };
            Shell.SetBackButtonBehavior(bindable, back);
        }
    }

    protected override void OnDetachingFrom(ContentPage bindable)
    {
        base.OnDetachingFrom(bindable);
        // Clears the context even when this behavior never set it.
        bindable.BindingContext = null;
    }
}
