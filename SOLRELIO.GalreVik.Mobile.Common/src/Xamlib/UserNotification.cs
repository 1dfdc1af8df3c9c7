namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib;

public static class UserNotification
{
    /// <summary>
    /// The text shown to the user for an exception. A UserMessageException already carries a text
    /// meant for the user (the server's message); other exceptions show their own message.
    /// </summary>
    public static string GetExceptionMessage(this Exception exception) => exception.Message;
}
