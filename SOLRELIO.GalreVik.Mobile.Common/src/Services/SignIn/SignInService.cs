/*
 * Signs users in through the proxy, keeps their credentials in app settings for later re-sign-in,
 * and checks that the configured server is reachable and accepts this app version. A successful
 * sign-in stores the credentials, fetches dossier info, passes both to the app context and sets
 * the culture. A failed explicit sign-in leaves the saved credentials cleared. Every explicit
 * attempt also sets the Sentry user scope, whatever the outcome.
 */
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Sys;
using SOLRELIO.GalreVik.Mobile.Common.Web;
using Sentry;

namespace SOLRELIO.GalreVik.Mobile.Common.Services.SignIn
{
    public class SignInService(IMyAppContext appContext, AppSettings appSettings, IProxy proxy) : ISignInService
    {
        public IMyAppContext AppContext { get; private set; } = appContext;

        public async Task<ServerAccessResult> ValidateEndPointUrl()
        {
            // Rejects an empty or whitespace URL before any network call.
            if (string.IsNullOrWhiteSpace(appSettings.ApiEndPointUrl))
                return new ServerAccessResult(ServerAccessStatus.Error, "The API endpoint URL is empty.");
            // RelativeOrAbsolute also accepts relative strings, so this only rejects malformed
            // ones; the server call then decides.
            if (!Uri.IsWellFormedUriString(appSettings.ApiEndPointUrl, UriKind.RelativeOrAbsolute))
                return new ServerAccessResult(ServerAccessStatus.Error, "The API endpoint URL is not valid.");
            return await ValidateServerAccess();
        }

        public async Task<bool> TryResignInAsync()
        {
            var userName = appSettings.UserName;

            // Re-sign-in needs a saved user name; the password is passed as stored, even if it is
            // null.
            if (!string.IsNullOrEmpty(userName))
            {
                var password = appSettings.Password;
                return await TrySignInAsyncPrivate(userName, password);
            }
            return false;
        }

        public async Task<bool> TrySignInAsync(string userName, string password)
        {
            try
            {
                // Cleared first so a failed or throwing attempt leaves no saved credentials;
                // TrySignInAsyncPrivate stores them again only on success.
                appSettings.UserName = null;
                appSettings.Password = null;
                return await TrySignInAsyncPrivate(userName, password);
            }
            finally
            {
                // Runs on success, on failure and on exceptions, so Sentry records the attempted
                // user name with the endpoint URL, or an empty string if the URL is null.
                SentrySdk.ConfigureScope(scope =>
                {
                    scope.User = new SentryUser
                    {
                        Username = userName,
                        Other = new Dictionary<string, string> { { "Dossier", appSettings.ApiEndPointUrl ?? string.Empty } }
                    };
                });
            }
        }

        private async Task<bool> TrySignInAsyncPrivate(string userName, string password)
        {
            var sessionInfo = await SignInAsync(userName, password);
            // A null session means the sign-in was refused; exceptions from the proxy propagate to
            // the caller.
            if (sessionInfo != null)
            {
                appSettings.UserName = userName;
                appSettings.Password = password;

                // Copies the session-level flag into UserAccesses before the session is handed to
                // the app context.
                sessionInfo.UserAccesses.CanCreateLabel = sessionInfo.CanCreateLabel;

                var dossierInfo = await GetAppDossierAsync();

                AppContext.SetUser(sessionInfo, dossierInfo);

                LanguageHelper.SetCulture(sessionInfo.UserLang);
                return true;
            }
            return false;
        }

        private Task<SessionInfo> SignInAsync(string userName, string password) => proxy.SignInAsync(userName, password);

        private async Task<DossierInfo> GetAppDossierAsync() => await proxy.GetAppDossierAsync();

        private async Task<ServerAccessResult> ValidateServerAccess()
        {
            try
            {
                // The returned value is discarded; only whether the call throws decides the
                // result.
                var _ = await proxy.CheckAppVersionAsync();
                return new ServerAccessResult(ServerAccessStatus.Valid, null);
            }
            catch (UserMessageException exc)
            {
                // Codes 9000 and 9001 map to BadVersion; any other code becomes Error with the
                // exception message.
                return exc.Code is 9000 or 9001
                           ? new ServerAccessResult(ServerAccessStatus.BadVersion, exc.Message)
                           : new ServerAccessResult(ServerAccessStatus.Error, exc.Message);
            }
            catch (Exception exc)
            {
                return new ServerAccessResult(ServerAccessStatus.Error, exc.Message);
            }
        }
    }
}
