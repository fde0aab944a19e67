// Stand-in for the Firebase Cloud Messaging SDK (Firebase.Messaging): no push service is reached. The device's
// registration token is made once per install (kept in PlayerPrefs) and handed to each TokenReceived subscriber
// on the next frame, as the real service does after it registers the device.
using System;
using UnityEngine;

namespace Firebase.Messaging
{
    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; }
    }

    public static class FirebaseMessaging
    {
        const string TokenKey = "FirebaseMessagingToken";

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add { EngineLoop.Post(() => value(null, new TokenReceivedEventArgs(Token))); }
            remove { }
        }

        static string Token
        {
            get
            {
                var token = PlayerPrefs.GetString(TokenKey, string.Empty);
                if (token.Length == 0)
                {
                    token = Guid.NewGuid().ToString("N");
                    PlayerPrefs.SetString(TokenKey, token);
                }
                return token;
            }
        }
    }
}
