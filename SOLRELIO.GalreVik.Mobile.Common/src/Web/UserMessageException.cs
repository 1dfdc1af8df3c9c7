namespace SOLRELIO.GalreVik.Mobile.Common.Web;

/// <summary>
/// Error sent by the server as a body {"Code":…,"Message":…}; the message is meant for the user.
/// Codes 9000 and 9001 mean the app version is too old.
/// </summary>
public class UserMessageException(int code, string message) : Exception(message)
{
    public int Code { get; } = code;
}
