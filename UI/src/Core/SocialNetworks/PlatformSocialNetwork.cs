using System;
using SA.Common.Versioning;
using UnityEngine;

namespace Core.SocialNetworks
{
    /// <summary>
    /// A network signed in through the platform's social API (Social.localUser): Game Center on
    /// iOS, Google Play Games on Android once its platform is active.
    /// </summary>
    public abstract class PlatformSocialNetwork : ISocialNetwork
    {
        public abstract AuthenticationType Type { get; }

        public bool Inited { get; private set; }

        public bool LoggedIn
        {
            get { return Inited && Social.localUser.authenticated; }
        }

        public string UserName
        {
            get { return LoggedIn ? Social.localUser.userName : string.Empty; }
        }

        public string UserId
        {
            get { return LoggedIn ? Social.localUser.id : string.Empty; }
        }

        public void Init(bool debug, Action<bool> callback)
        {
            Inited = true;
            if (callback != null)
            {
                callback(true);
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

        /// <summary>
        /// The platform keeps the user signed in; the game only stops using the account.
        /// </summary>
        public void Logout()
        {
        }

        public void Uninit()
        {
            Inited = false;
        }

        private void Authenticate(Action<bool> callback)
        {
            if (!Inited)
            {
                if (callback != null)
                {
                    callback(false);
                }

                return;
            }

            Social.localUser.Authenticate(success =>
            {
                if (callback != null)
                {
                    callback(success);
                }
            });
        }
    }
}
