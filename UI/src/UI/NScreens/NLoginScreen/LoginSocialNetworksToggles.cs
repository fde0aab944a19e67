/*
 * Remembers which toggle in each of two social-network lists was last chosen. Awake applies a
 * saved index per list under its own PlayerPrefs key. The GetAndKeep methods save and return the
 * chosen index through shared helpers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.NScreens.NLoginScreen
{
    public class LoginSocialNetworksToggles : MonoBehaviour
    {
        private const string PrimarySocialNetworkOption = "SA_PRIMARY_NETWORKS_OPTION";
        private const string SecondarySocialNetworkOption = "SA_SECONDARY_NETWORKS_OPTION";

        public List<UIToggle> PrimaryNetworkToggles;
        public List<UIToggle> SecondNetworkToggles;

        protected void Awake()
        {
            Init(PrimaryNetworkToggles, PrimarySocialNetworkOption);
            Init(SecondNetworkToggles, SecondarySocialNetworkOption);
        }

        public int GetAndKeepPrimaryNetworkSelection()
        {
            return GetAndKeep(PrimaryNetworkToggles, PrimarySocialNetworkOption);
        }

        public int GetAndKeepSecondaryNetworkSelection()
        {
            return GetAndKeep(SecondNetworkToggles, SecondarySocialNetworkOption);
        }

        private void Init(List<UIToggle> toggles, string optionKey)
        {
            if (toggles == null)
            {
                return;
            }

            // Defaults to the first toggle. A stale index beyond the list leaves every toggle off.
            var savedIndex = PlayerPrefs.GetInt(optionKey, 0);
            for (var i = 0; i < toggles.Count; i++)
            {
                toggles[i].value = i == savedIndex;
            }
        }

        /// <summary>
        /// Returns the first index that is on and saves it. If none is on, returns 0 without
        /// saving, so the previously stored choice stays.
        /// </summary>
        private int GetAndKeep(List<UIToggle> toggles, string optionKey)
        {
            for (var i = 0; i < toggles.Count; i++)
            {
                if (!toggles[i].value)
                {
                    continue;
                }
                PlayerPrefs.SetInt(optionKey, i);
                return i;
            }

            return 0;
        }
    }
}
