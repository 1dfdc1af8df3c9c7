// Stands in for the CommunityToolkit.Maui package (not served): Popup, its XAML namespace, and
// ShowPopupAsync. A popup shows as a modal page hosting it; CloseAsync pops that page and completes
// ShowPopupAsync with the result; the back button closes it with a null result.
using CommunityToolkit.Maui.Core;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]

namespace CommunityToolkit.Maui.Views
{
    public class Popup : ContentView, IPopup
    {
        private INavigation? _navigation;
        private TaskCompletionSource<object?>? _result;

        public async Task CloseAsync(object? result = null, CancellationToken token = default)
        {
            var navigation = _navigation ?? throw new InvalidOperationException("The popup is not shown.");
            var completion = _result!;
            _navigation = null;
            _result = null;
            await navigation.PopModalAsync().WaitAsync(token);
            completion.TrySetResult(result);
        }

        internal bool IsShown => _navigation is not null;

        /// <summary>Records the navigation its page is pushed on, to pop it from there.</summary>
        internal Task<object?> Open(INavigation navigation)
        {
            if (_navigation is not null)
                throw new InvalidOperationException("The popup is already shown.");
            _navigation = navigation;
            _result = new TaskCompletionSource<object?>(TaskCreationOptions.RunContinuationsAsynchronously);
            return _result.Task;
        }
    }

    /// <summary>The modal page a popup shows in.</summary>
    internal sealed class PopupPage : ContentPage
    {
        private readonly Popup _popup;

        public PopupPage(Popup popup)
        {
            _popup = popup;
            Content = popup;
        }

        protected override bool OnBackButtonPressed()
        {
            if (_popup.IsShown)
                _ = _popup.CloseAsync();
            return true;
        }
    }

    public static class PopupExtensions
    {
        /// <summary>Shows <paramref name="popup"/> over <paramref name="page"/> and waits until it is closed.</summary>
        /// <returns>The result given to <see cref="Popup.CloseAsync"/>.</returns>
        public static async Task<object?> ShowPopupAsync(this Page page, Popup popup, CancellationToken token = default)
        {
            var host = new PopupPage(popup);
            var result = popup.Open(page.Navigation);
            await page.Navigation.PushModalAsync(host).WaitAsync(token);
            return await result.WaitAsync(token);
        }
    }
}
