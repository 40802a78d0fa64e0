/*
 * Wraps Google Play Games sign-in and tracks whether a sign-in is pending or complete. The
 * constructor hooks the static GPGManager events and starts a silent sign-in at once, so handlers
 * attached later hear only of results that arrive after that. Authenticate, the private handlers
 * and SignOut share the two flags and the cached user id; results go to subscribers only when this
 * class started the attempt.
 */
using System;
using Prime31;
using Server;

namespace ZenriVik.Server.Auth
{
    public class GooglePlayAuthenticationService : IRemoteService
    {
        #region Private Members
        private bool isLoggedIn;
        private bool isLoggingIn;

        private Action<string> LoggedInSuccess;
        private Action FailedToLoggedIn;
        #endregion

        private string userID = string.Empty;

        public GooglePlayAuthenticationService()
        {
            GPGManager.authenticationSucceededEvent += playerAuthenticated;
            GPGManager.authenticationFailedEvent += playerFailedToAuthenticate;
            GPGManager.licenseCheckFailedEvent += playerLoggedOut;

            Authenticate(true);
        }

        #region Public Methods
        public bool IsLoggedIn { get { return isLoggedIn; } }
        public bool IsLogginIn { get { return isLoggingIn; } }

		/// <summary>
		/// Custom accessors store subscribers in private delegate fields, so that Authenticate and
		/// the private handlers can fire them.
		/// </summary>
		public event Action<string> AuthenticationAction {
			add {
				LoggedInSuccess += value;
			}
			remove {
				LoggedInSuccess -= value;
			}
		}
		public event Action FailedAuthenticationAction {
			add {
				FailedToLoggedIn += value;
			}
			remove {
				FailedToLoggedIn -= value;
			}
		}
        /// <summary>
        /// Starts the Google login process.
        /// </summary>
        public void Authenticate(bool attemptSilentAuthentication = false)
        {
            isLoggedIn = PlayGameServices.isSignedIn();
            // handle the next step based on whether the player is already authenticated or not
            if (!isLoggedIn)
            {
                isLoggingIn = true;

                // the attemptSilentAuthentication param is useful when we are checking just on app start if we are already logged in. if it passes the user
                // won't see an annoying prompt, they will only see a progress HUD.
                if (attemptSilentAuthentication)
                    PlayGameServices.attemptSilentAuthentication();
                else
                    PlayGameServices.authenticate();
            }
            else
            {
                // When the player is already signed in, success is reported at once with the
                // local player's id.
                userID = PlayGameServices.getLocalPlayerInfo().playerId;
                LoggedInSuccess.fire(userID);
            }
        }

        public void SignOut()
        {
            PlayGameServices.signOut();
            isLoggingIn = false;
            isLoggedIn = false;
        }
        #endregion

        #region Destructor

        /// <summary>
        /// Detaches the handlers from the static GPGManager events.
        /// </summary>
        ~GooglePlayAuthenticationService()
        {
            GPGManager.authenticationSucceededEvent -= playerAuthenticated;
            GPGManager.authenticationFailedEvent -= playerFailedToAuthenticate;
            GPGManager.licenseCheckFailedEvent -= playerLoggedOut;
        }
        #endregion

        #region Methods

        private void playerAuthenticated(string user_id)
        {
            // Listeners are told only when this class started the sign-in; an unrequested success
            // event just updates the flags and the id.
            if (isLoggingIn)
            {
                LoggedInSuccess.fire(user_id);
            }
            isLoggingIn = false;
            isLoggedIn = true;

            userID = user_id;
        }

        private void playerFailedToAuthenticate(string error)
        {
            // As with success, listeners hear of a failure only when this class started the
            // attempt.
            if (isLoggingIn)
            {
                FailedToLoggedIn.fire();
            }
            isLoggingIn = false;
            isLoggedIn = false;
        }

        /// <summary>
        /// A failed license check is treated as a logout, and the cached id is cleared.
        /// </summary>
        private void playerLoggedOut()
        {
            isLoggingIn = false;
            isLoggedIn = false;

            userID = string.Empty;
        }
        #endregion
    }
}
