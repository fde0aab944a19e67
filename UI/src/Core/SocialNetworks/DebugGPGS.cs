/*
 * Init always reports success. Automatic and manual sign-in both go through Authenticate, which
 * succeeds only between Init and Uninit. Logout clears only LoggedIn, so signing in again works
 * without a new Init.
 */
using System;
using SA.Common.Versioning;
using UnityEngine;

namespace Core.SocialNetworks
{
    /// <summary>
    /// Google Play Games as the editor plays it: signing in always succeeds, with an account made
    /// from the device id.
    /// </summary>
    public class DebugGPGS : ISocialNetwork
    {
        public AuthenticationType Type
        {
            get { return AuthenticationType.GP; }
        }

        public bool Inited { get; private set; }

        public bool LoggedIn { get; private set; }

        public string UserName
        {
            get { return LoggedIn ? "Debug GPGS" : string.Empty; }
        }

        public string UserId
        {
            // The id stays the same on one device. It is empty while not logged in.
            get { return LoggedIn ? "debug_gpgs_" + SystemInfo.deviceUniqueIdentifier : string.Empty; }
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

        public void Logout()
        {
            LoggedIn = false;
        }

        public void Uninit()
        {
            LoggedIn = false;
            Inited = false;
        }

        private void Authenticate(Action<bool> callback)
        {
            // Signing in before Init, or after Uninit, reports false and leaves LoggedIn false.
            LoggedIn = Inited;
            if (callback != null)
            {
                callback(LoggedIn);
            }
        }
    }
}
