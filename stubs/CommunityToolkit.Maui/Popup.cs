// Stands in for the CommunityToolkit.Maui package (not served): Popup, its XAML namespace, and
// ShowPopupAsync. A popup shows as a modal page hosting it; CloseAsync pops that page and completes
// ShowPopupAsync; the back button closes it too.
using CommunityToolkit.Maui.Core;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]

namespace CommunityToolkit.Maui.Views
{
    public class Popup : ContentView, IPopup
    {
        private INavigation? _navigation;
        private TaskCompletionSource? _closed;

        public async Task CloseAsync()
        {
            var navigation = _navigation ?? throw new InvalidOperationException("The popup is not shown.");
            var closed = _closed!;
            _navigation = null;
            _closed = null;
            await navigation.PopModalAsync();
            closed.TrySetResult();
        }

        internal bool IsShown => _navigation is not null;

        /// <summary>Records the navigation its page is pushed on, to pop it from there.</summary>
        internal Task Open(INavigation navigation)
        {
            if (_navigation is not null)
                throw new InvalidOperationException("The popup is already shown.");
            _navigation = navigation;
            _closed = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            return _closed.Task;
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
        public static async Task ShowPopupAsync(this Page page, Popup popup)
        {
            var closed = popup.Open(page.Navigation);
            await page.Navigation.PushModalAsync(new PopupPage(popup));
            await closed;
        }
    }
}
