// Stands in for the CommunityToolkit.Maui package (not served): the popup contract of
// CommunityToolkit.Maui.Core, implemented by CommunityToolkit.Maui.Views.Popup.
namespace CommunityToolkit.Maui.Core
{
    public interface IPopup
    {
        /// <summary>Closes the popup; the call that showed it completes with <paramref name="result"/>.</summary>
        Task CloseAsync(object? result = null, CancellationToken token = default);
    }
}
