namespace SOLRELIO.GalreVik.Mobile.Common.Models;

/// <summary>
/// Contexte applicatif une fois authentiifé au serveur
/// </summary>
public interface IMyAppContext
{
    /// <summary>
    /// Nom application
    /// </summary>
    string AppName { get; set; }

    /// <summary>
    /// Version
    /// </summary>
    string AppVersion { get; set; }

    /// <summary>
    /// User id
    /// </summary>
    string UserId { get; }

    /// <summary>
    /// Nom d'utilisateur
    /// </summary>
    string UserName { get; }

    /// <summary>
    /// In language ISO_6391 two letters lower
    /// </summary>
    string UserLang { get; }

    /// <summary>
    /// L'utilisateur est administrateur
    /// </summary>
    bool IsAdmin { get; }

    /// <summary>
    /// Informations sur le dossier en cours
    /// </summary>
    DossierInfo Dossier { get; }

    /// <summary>
    /// Droits d'accès sur les modules de l'application mobile
    /// </summary>
    Web.UserAccesses UserAccesses { get; }

    /// <summary>
    /// Message settings applied once the user is signed in.
    /// </summary>
    MessagesConfig MessagesConfig { get; }

    /// <summary>
    /// Rules used when checking DLC dates.
    /// </summary>
    DLCValidationSettings DLCValidationSettings { get; }

    bool CheckIfTierWithMultipleOpenedPrp { get; }

    /// <summary>
    /// Fills the user fields and dossier from a successful sign-in; call it before reading them.
    /// </summary>
    void SetUser(Web.SessionInfo sessionInfo, DossierInfo dossierInfo);
}
