using System;
using System.Collections.Generic;
using SA.Common.Versioning;
using UnityEngine;

namespace Core.Hardware
{
    /// <summary>
    /// What the client knows about the device and the install, gathered as start-up goes: the
    /// device id (or the one the settings impose), ads and push identifiers, the install's
    /// attribution (partner, media source, AppsFlyer id) and the time of the last connect.
    /// </summary>
    public class ExtendedSystemInfo
    {
        private string _customDeviceIdentifier;

        public string DeviceIdentifier
        {
            get
            {
                return !string.IsNullOrEmpty(_customDeviceIdentifier)
                    ? _customDeviceIdentifier
                    : SystemInfo.deviceUniqueIdentifier;
            }
        }

        public string AdsId { get; set; }

        public string NotificationToken { get; set; }

        public string Partner { get; set; }

        public string MediaSource { get; set; }

        public string AppsFlyerId { get; set; }

        public DateTime ConnectTime { get; set; }

        public void SetCustomDeviceIdentifier(string deviceIdentifier)
        {
            _customDeviceIdentifier = deviceIdentifier;
        }

        public ClientPlatform GetPlatform()
        {
            if (Application.isEditor)
            {
                return ClientPlatform.Editor;
            }

            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return ClientPlatform.Android;
                case RuntimePlatform.IPhonePlayer:
                    return ClientPlatform.iOS;
                default:
                    return ClientPlatform.Unknown;
            }
        }

        /// <summary>
        /// The social networks the player is logged in with, as identities for the servers.
        /// </summary>
        public List<SocialNetworkData> GetNetworkIdentities()
        {
            var identities = new List<SocialNetworkData>();
            var app = MainApplication.Instance;
            if (app == null || app.MainSocialNetworks == null)
            {
                return identities;
            }

            foreach (var network in app.MainSocialNetworks.GetNetworks())
            {
                if (network != null && network.Inited && network.LoggedIn && !string.IsNullOrEmpty(network.UserId))
                {
                    identities.Add(new SocialNetworkData
                    {
                        Id = network.UserId,
                        AuthType = network.Type
                    });
                }
            }

            return identities;
        }
    }
}
