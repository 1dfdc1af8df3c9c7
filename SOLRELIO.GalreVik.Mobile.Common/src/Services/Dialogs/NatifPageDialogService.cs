/*
 * Shows action sheets and alerts on the page of the application's first window. When there is no
 * such page, it returns a finished result instead: an empty string for an action sheet and false
 * for the confirmation alert. Only the two-button alert catches exceptions; it logs them as
 * critical and returns false.
 */
using Microsoft.Extensions.Logging;

namespace SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;

internal class NatifPageDialogService(ILogger<NatifPageDialogService> logger) : IPageDialogService
{
    public async Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons)
    {
        return await (GetMainPage()?.DisplayActionSheet(title, cancelButton, destroyButton, otherButtons) ?? Task.FromResult(string.Empty));
    }
    public async Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
    {
        try
        {
            var mainPage = GetMainPage();
            return mainPage != null && await mainPage.DisplayAlert(title, message, acceptButton, cancelButton);
        }
        catch (Exception ex)
        {
            logger.LogCritical("An error occurred while displaying an alert: {ex}", ex);
            return false;
        }
    }
    public async Task DisplayAlertAsync(string title, string message, string cancelButton)
    {
        await (GetMainPage()?.DisplayAlert(title, message, cancelButton) ?? Task.FromResult(false));
    }

    /// <summary>
    /// Null when there is no current application, no window, or the first window has no page.
    /// </summary>
    private Page? GetMainPage() => Application.Current?.Windows.FirstOrDefault()?.Page;
}
