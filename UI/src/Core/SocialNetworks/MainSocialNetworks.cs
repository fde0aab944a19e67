/*
 * Builds the list of social networks usable on the current platform and answers lookups over it.
 * Init reads the settings and the versioning service from the MainApplication singleton and must
 * run before any lookup, because the list starts empty. The order in which networks are added
 * matters: GetPrimaryNetwork returns the first entry, so Facebook wins whenever it qualifies.
 * Uninit passes the shutdown on to every network that was added.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

using Core.Versioning;
using GameSettings;

namespace Core.SocialNetworks
{
    public class MainSocialNetworks
    {
        //*********************************************************************************************************
        // FIELDS
        //*********************************************************************************************************

        private readonly List<ISocialNetwork> _availableNetworks;

        //*********************************************************************************************************
        // INIT
        //*********************************************************************************************************

        public MainSocialNetworks()
        {
            _availableNetworks = new List<ISocialNetwork>();
        }

        public void Init()
        {
            MainApplication mainApp = MainApplication.Instance;
            ApplicationSettings appSettings = mainApp.ApplicationSettings;
            ApplicationSettings.SocialNetworksConfig config = appSettings.SocialNetworks;

            bool isEditor = ApplicationSettings.IsEditor;
            bool isPlatformMobile = Application.platform == RuntimePlatform.Android
                                    || Application.platform == RuntimePlatform.IPhonePlayer;
            bool fbEmulationInUnity = config.UseFacebookInEditor;

            MainVersioning versioning = mainApp.MainVersioning;
            bool fbFunctionalityAvailable = versioning.CheckIfAvailable(MainVersioning.Functionality.FacebookLogin);
            if (fbFunctionalityAvailable)
            {
                // Facebook needs the versioning check to pass, and then either a mobile device or
                // the editor with emulation switched on in the settings.
                if (isPlatformMobile || (isEditor && fbEmulationInUnity))
                {
                    // An empty app id or the literal "0" leaves Facebook out even when every other
                    // condition holds.
                    if (!string.IsNullOrEmpty(config.FacebookAppId) && config.FacebookAppId != "0")
                    {
                        _availableNetworks.Add(new MainFacebook());
                    }
                }
            }

            // On a device, GPGS is added only on Android and Game Center only on iOS, each behind
            // its own settings flag, so any other platform gets neither. In the editor, DebugGPGS
            // is added whatever the settings say.
            if (!isEditor)
            {
                if (Application.platform == RuntimePlatform.Android && config.GpgsEnabled)
                {
                    _availableNetworks.Add(new MainGPGS());
                }

                if (Application.platform == RuntimePlatform.IPhonePlayer && config.GameCenterEnabled)
                {
                    _availableNetworks.Add(new MainGameCenter());
                }
            }
            else
            {
                _availableNetworks.Add(new DebugGPGS());
            }
        }

        public void Uninit()
        {
            foreach (ISocialNetwork network in _availableNetworks)
            {
                network.Uninit();
            }
        }

        //*********************************************************************************************************
        // PUBLIC METHODS
        //*********************************************************************************************************

        public List<ISocialNetwork> GetNetworks()
        {
            // Returns the internal list itself rather than a copy, so a caller that edits it
            // changes what this object sees.
            return _availableNetworks;
        }

        public ISocialNetwork GetPrimaryNetwork()
        {
            // Returns Facebook when it was added, otherwise the platform network, and null when
            // nothing qualified.
            return _availableNetworks.Count > 0 ? _availableNetworks[0] : null;
        }

        public ISocialNetwork GetNetwork(SA.Common.Versioning.AuthenticationType type)
        {
            // Returns the first network whose Type matches, or null when none does.
            return _availableNetworks.FirstOrDefault(x => x.Type == type);
        }

        public string GetUserSocialId(SA.Common.Versioning.AuthenticationType type)
        {
            ISocialNetwork network = GetNetwork(type);
            if (network != null)
            {
                return network.UserId;
            }

            // Returns an empty string rather than null when no network of that type exists.
            return string.Empty;
        }
    }
}
