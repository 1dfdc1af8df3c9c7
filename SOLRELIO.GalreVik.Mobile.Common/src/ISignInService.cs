using SOLRELIO.GalreVik.Mobile.Common.Models;

namespace SOLRELIO.GalreVik.Mobile.Common;

/// <summary>
/// Outcome of a server access check, carried inside ServerAccessResult.
/// </summary>
public enum ServerAccessStatus
{
    /// <summary>
    /// Accès valide
    /// </summary>
    Valid,

    /// <summary>
    /// Accès server valide mais version android trop ancienne
    /// </summary>
    BadVersion,

    /// <summary>
    /// Call error
    /// </summary>
    Error,
}

/// <summary>
/// Service qui gère la validation d'accès au serveurn, la connexion de login utilisateur, la validation dossier
/// </summary>
public interface ISignInService
{
    /// <summary>
    /// Contexte applicatif une fois que ValidateEndPointUrl a réussi correctement
    /// </summary>
    IMyAppContext AppContext { get; }

    /// <summary>
    /// Tente le resignin avec les dernieres informations renseignées par l'utilisateur.
    /// Que requière le resignin dépends du contexte applicatif.
    /// </summary>
    Task<bool> TryResignInAsync();

    /// <summary>
    /// Valide l'endpoint preférences actuels en terme d'accés serveur y compris connexion token s'il en existe un
    /// </summary>
    Task<ServerAccessResult> ValidateEndPointUrl();

    /// <summary>
    /// Tente la connexion avec les credentials renseignés
    /// </summary>
    Task<bool> TrySignInAsync(string userName, string password);
}
