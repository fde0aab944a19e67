using System;
using Facebook.Unity;
using SA.Common.Versioning;

namespace Core.SocialNetworks
{
    /// <summary>
    /// Facebook sign-in. The network is usable only once the Facebook SDK is initialised; until then
    /// Init and both authenticate calls report failure.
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
            Inited = FB.IsInitialized;
            if (callback != null)
            {
                callback(Inited);
            }
        }

        public void AutoAuthenticate(Action<bool> callback)
        {
            Authenticate(callback);
        }

        public void ManualAuthenticate(Action<bool> callback)
        {
            Authenticate(callback);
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

        private void Authenticate(Action<bool> callback)
        {
            isLastFBActivity = false;
            if (callback != null)
            {
                callback(Inited && LoggedIn);
            }
        }
    }
}
