/*
 * Abstracts async page dialogs so callers can show action sheets and alerts.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
public interface IPageDialogService
{
    Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    /// <summary>
    /// Single-button overload; its Task carries no answer.
    /// </summary>
    Task DisplayAlertAsync(string title, string message, string cancelButton);
}
