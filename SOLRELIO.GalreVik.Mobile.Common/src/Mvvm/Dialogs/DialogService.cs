using CommunityToolkit.Maui.Views;

namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;

/// <summary>
/// Shows dialog views (CommunityToolkit popups) by name. The popup is resolved from the services;
/// its binding context is the <see cref="IDialogAware"/> view model.
/// </summary>
public class DialogService : IDialogService
{
    private readonly IServiceProvider _services;
    private readonly IEnumerable<ServiceDescriptor> _registrations;

    /// <param name="services">The provider the popups are resolved from.</param>
    /// <param name="registrations">The registrations, searched for the popup type named as the dialog.</param>
    public DialogService(IServiceProvider services, IEnumerable<ServiceDescriptor> registrations)
    {
        _services = services;
        _registrations = registrations;
    }

    public async Task<IDialogResult> ShowDialog2Async(string name, IDialogParameters parameters)
    {
        var dialogType = _registrations.Select(d => d.ServiceType).FirstOrDefault(t => t.Name == name && t.IsSubclassOf(typeof(Popup)))
            ?? throw new InvalidOperationException($"No dialog view is registered under the name '{name}'.");
        var popup = (Popup)_services.GetRequiredService(dialogType);
        var dialogAware = popup.BindingContext as IDialogAware
            ?? throw new InvalidOperationException($"The binding context of '{name}' is not an IDialogAware view model.");
        var page = Shell.Current?.CurrentPage
            ?? throw new InvalidOperationException("A dialog needs a current Shell page to show on.");

        await dialogAware.OnDialogOpened(parameters ?? new DialogParameters());

        // Completed with the view model's result; a null result (cancel) becomes empty parameters.
        var closeRequested = new TaskCompletionSource<IDialogParameters>();
        void OnRequestClose(IDialogParameters result)
        {
            if (dialogAware.CanCloseDialog)
                closeRequested.TrySetResult(result ?? new DialogParameters());
        }

        dialogAware.RequestClose += OnRequestClose;
        try
        {
            var shown = page.ShowPopupAsync(popup);
            var first = await Task.WhenAny(closeRequested.Task, shown);
            if (first == closeRequested.Task)
                await popup.CloseAsync();
            else
                // Closed without the view model (dismissed): a cancel, or the error of the show.
                await shown;
        }
        finally
        {
            dialogAware.RequestClose -= OnRequestClose;
        }
        dialogAware.OnDialogClosed();

        var returned = closeRequested.Task.IsCompleted ? closeRequested.Task.Result : new DialogParameters();
        return new DialogResult(returned);
    }
}
