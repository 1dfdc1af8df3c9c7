using SOLRELIO.GalreVik.Mobile.Common.Web;
using SOLRELIO.GalreVik.Mobile.Common.Models;

namespace SOLRELIO.GalreVik.Mobile.Common;

/// <summary>
/// Interface d'accès aux api du serveur de traitements.
/// </summary>
public interface IProxy
{
    /// <summary>
    /// Controle l'access au serveur cible
    /// </summary>
    /// <returns>Le numéro de version</returns>
    Task<string> CheckAppVersionAsync();

    /// <summary>
    /// Initialisation de la session de login et le dossier ciblé pour l'application androïd
    /// </summary>
    Task<SessionInfo> SignInAsync(string userName, string password);

    /// <summary>
    /// Retourne les infos dossier
    /// </summary>
    Task<DossierInfo> GetAppDossierAsync();
}
