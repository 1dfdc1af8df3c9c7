using SOLRELIO.GalreVik.Mobile.Common.Models;

namespace SOLRELIO.GalreVik.Mobile.Common.Web;

/// <summary>
/// Session returned by the server's authenticate route; MyAppContext.SetUser copies it.
/// </summary>
public class SessionInfo
{
    public string UserId { get; set; }

    public string UserName { get; set; }

    /// <summary>
    /// ISO 639-1 two-letter language of the user.
    /// </summary>
    public string UserLang { get; set; }

    public bool IsAdmin { get; set; }

    public bool CanCreateLabel { get; set; }

    public UserAccesses UserAccesses { get; set; } = new UserAccesses();

    public MessagesConfig MessagesConfig { get; set; } = new MessagesConfig();

    public DLCValidationSettings DLCValidation { get; set; } = new DLCValidationSettings();
}
