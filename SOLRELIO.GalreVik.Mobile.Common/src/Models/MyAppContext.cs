/*
 * Session state for the signed-in user and the open dossier, exposed as IMyAppContext and resolved
 * by code such as QuFormatter. Defaults keep the user properties non-null before login, except
 * Dossier. SetUser replaces all of them at once from a SessionInfo and a DossierInfo. Their
 * setters are protected, so outside code changes them only through SetUser.
 */
using SOLRELIO.GalreVik.Mobile.Common.Web;

namespace SOLRELIO.GalreVik.Mobile.Common.Models
{
    public class MyAppContext : IMyAppContext
    {
        public string AppName { get; set; } = string.Empty;

        public string AppVersion { get; set; } = string.Empty;

        public string UserId { get; protected set; } = string.Empty;

        public string UserName { get; protected set; } = string.Empty;

        public string UserLang { get; protected set; } = string.Empty;

        public UserAccesses UserAccesses { get; protected set; } = new UserAccesses();

        public bool IsAdmin { get; protected set; } = false;

        public DossierInfo Dossier { get; protected set; }

        public MessagesConfig MessagesConfig { get; protected set; } = new MessagesConfig();

        public DLCValidationSettings DLCValidationSettings { get; protected set; } = new DLCValidationSettings();

        public bool CheckIfTierWithMultipleOpenedPrp { get; protected set; } = false;

        /// <summary>
        /// sessionInfo must not be null. dossierInfo may be null, which leaves Dossier null and
        /// CheckIfTierWithMultipleOpenedPrp false.
        /// </summary>
        public void SetUser(SessionInfo sessionInfo, DossierInfo dossierInfo)
        {
            UserId = sessionInfo.UserId;
            UserName = sessionInfo.UserName;
            UserLang = sessionInfo.UserLang;
            IsAdmin = sessionInfo.IsAdmin;
            Dossier = dossierInfo;
            // These objects are taken from the session as given, so a null in the session replaces
            // the non-null defaults with null.
            UserAccesses = sessionInfo.UserAccesses;
            MessagesConfig = sessionInfo.MessagesConfig;
            DLCValidationSettings = sessionInfo.DLCValidation;
            CheckIfTierWithMultipleOpenedPrp = dossierInfo?.CheckIfTierWithMultipleOpenedPrp ?? false;
        }

    }
}
