using System;
using Facebook.Unity;
using SA.Common.Versioning;

namespace Core.SocialNetworks
{
    /// <summary>
    /// Facebook sign-in through the Facebook SDK: Init initialises it, the automatic sign-in takes the
    /// one the SDK holds, the manual one shows Facebook's dialog. Until the SDK is initialised, both
    /// authenticate calls report failure.
    /// </summary>
    public class MainFacebook : ISocialNetwork
    {
        /// <summary>
        /// True while a Facebook sign-in is under way: the game leaves for the Facebook dialog then,
        /// and GameDestroyer must not tear the game down.
        /// </summary>
        public static bool isLastFBActivity;

        public AuthenticationType Type
        {
            get { return AuthenticationType.FB; }
        }

        public bool Inited { get; private set; }

        public bool LoggedIn { get; private set; }

        public string UserName { get; private set; }

        public string UserId { get; private set; }

        public void Init(bool debug, Action<bool> callback)
        {
            if (FB.IsInitialized)
            {
                OnInited(callback);
                return;
            }

            FB.Init(() => OnInited(callback));
        }

        /// <summary>
        /// Takes the sign-in that the SDK already holds, without showing Facebook's dialog.
        /// </summary>
        public void AutoAuthenticate(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(Inited && LoggedIn);
            }
        }

        /// <summary>
        /// Asks the user to sign in through Facebook's dialog.
        /// </summary>
        public void ManualAuthenticate(Action<bool> callback)
        {
            if (!Inited)
            {
                if (callback != null)
                {
                    callback(false);
                }

                return;
            }

            isLastFBActivity = true;
            FB.LogInWithReadPermissions(new[] { "public_profile" }, result =>
            {
                isLastFBActivity = false;
                TakeSignIn(result.Cancelled || !string.IsNullOrEmpty(result.Error) ? null : result.AccessToken);
                if (callback != null)
                {
                    callback(LoggedIn);
                }
            });
        }

        public void Logout()
        {
            LoggedIn = false;
            UserName = string.Empty;
            UserId = string.Empty;
        }

        public void Uninit()
        {
            Logout();
            Inited = false;
        }

        private void OnInited(Action<bool> callback)
        {
            Inited = FB.IsInitialized;
            TakeSignIn(FB.IsLoggedIn ? AccessToken.CurrentAccessToken : null);
            if (callback != null)
            {
                callback(Inited);
            }
        }

        private void TakeSignIn(AccessToken token)
        {
            LoggedIn = token != null;
            UserId = token != null ? token.UserId : string.Empty;
            UserName = string.Empty;
        }
    }
}
