using System;
using System.Collections.Generic;

namespace Core
{
    /// <summary>
    /// The device's push registration. The platform's push service hands the registration token
    /// in through ReceiveToken (once at start and again when it changes); GetRegistrationToken
    /// answers at once when a token is known and otherwise when it arrives.
    /// </summary>
    public class PushNotification
    {
        private static PushNotification _instance;

        private readonly List<Action<string>> _waiting = new List<Action<string>>();

        public static PushNotification Instance
        {
            get { return _instance ?? (_instance = new PushNotification()); }
        }

        private PushNotification()
        {
            Firebase.Messaging.FirebaseMessaging.TokenReceived += (sender, args) => ReceiveToken(args.Token);
        }

        public string Token { get; private set; }

        /// <summary>
        /// Drops the waiting callbacks; the known token stays.
        /// </summary>
        public static void Reset()
        {
            if (_instance != null)
            {
                _instance._waiting.Clear();
            }
        }

        public void GetRegistrationToken(Action<string> callback)
        {
            if (callback == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(Token))
            {
                callback(Token);
                return;
            }

            _waiting.Add(callback);
        }

        /// <summary>
        /// Called by the push service with the device's registration token.
        /// </summary>
        public void ReceiveToken(string token)
        {
            Token = token;
            if (string.IsNullOrEmpty(token))
            {
                return;
            }

            var waiting = _waiting.ToArray();
            _waiting.Clear();
            foreach (var callback in waiting)
            {
                callback(token);
            }
        }
    }
}
