namespace SOLRELIO.GalreVik.Mobile.Common.Web;

/// <summary>
/// Rights of the signed-in user on the modules of the mobile app.
/// </summary>
public class UserAccesses
{
    public bool CanCreateLabel { get; set; }
}
