/*
 * Holds Game Center sign-in state for the remote service registry as two flags. Success marks the
 * player as logged in, failure or logout clears both flags, and every handler ends any sign-in
 * that is in progress.
 */
using Prime31;
using Server;

namespace ZenriVik.Server.Auth
{
    public class GameCenterAuthenticationService : IRemoteService
    {
        #region Private Members
        private bool isLoggedIn;
        private bool isLoggingIn;
        #endregion

        #region Public Methods
        public bool IsLoggedIn { get { return isLoggedIn; } }
        /// <summary>
        /// Reports whether a sign-in is still pending.
        /// </summary>
        public bool IsLogginIn { get { return isLoggingIn; } }
        #endregion

        #region Destructor
        ~GameCenterAuthenticationService()
        {
        }
        #endregion

        #region Methods
        private void playerAuthenticated()
        {
            isLoggingIn = false;
            isLoggedIn = true;
        }

        private void playerFailedToAuthenticate(string error)
        {
            isLoggingIn = false;
            isLoggedIn = false;
        }

        private void playerLoggedOut()
        {
            isLoggingIn = false;
            isLoggedIn = false;
        }
        #endregion
    }
}
