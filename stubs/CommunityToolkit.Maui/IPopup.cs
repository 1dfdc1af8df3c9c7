// Stands in for the CommunityToolkit.Maui package (not served): the popup contract of
// CommunityToolkit.Maui.Core (whose namespace the first commit's view models import),
// implemented by CommunityToolkit.Maui.Views.Popup.
namespace CommunityToolkit.Maui.Core
{
    public interface IPopup
    {
        /// <summary>Closes the popup; the call that showed it completes.</summary>
        Task CloseAsync();
    }
}
