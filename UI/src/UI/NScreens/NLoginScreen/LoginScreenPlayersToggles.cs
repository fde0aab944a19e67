/*
 * Restores and persists debug login choices in PlayerPrefs. Awake fills the toggles and inputs
 * from saved values. Each GetAndKeep method reads the current UI value, saves it back, and returns
 * it, so a read is also a commit for the next launch. The custom-id, forced-game-id and realm
 * inputs use the same keys as WTLQaLoginPanel, so both panels share these values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.NScreens.NLoginScreen
{
    public class LoginScreenPlayersToggles : MonoBehaviour
    {
        private const string CustomPlayerOption = "SA_CUSTOM_PLAYER_OPTION";
        private const string PreferMainRealmOption = "SA_PREFER_MAIN_REALM";
        private const string PreferSendNetworksOption = "SA_SEND_NETWORKS";

        public List<UIToggle> Toggles;

        public UIToggle TogglePreferMainRealm;
        public UIToggle ToggleSendNetworks;

        public UIInput InputCustomId;
        public UIInput InputForceGameId;
        public UIInput InputRealmId;

        protected void Awake()
        {
            // With no toggle list, every later restore is skipped, including the two boolean
            // toggles and the three inputs.
            if (Toggles == null)
            {
                return;
            }

            // The saved index defaults to 0. An index outside the list leaves every toggle off.
            var savedIndex = PlayerPrefs.GetInt(CustomPlayerOption, 0);
            for (var i = 0; i < Toggles.Count; i++)
            {
                Toggles[i].value = i == savedIndex;
            }

            // Both flags default to on (1) when nothing has been saved.
            TogglePreferMainRealm.value = PlayerPrefs.GetInt(PreferMainRealmOption, 1) == 1;
            ToggleSendNetworks.value = PlayerPrefs.GetInt(PreferSendNetworksOption, 1) == 1;

            // Fixed keys are set here, so the empty check below always passes. The defaults are
            // "1" for both ids and "Any" for the realm.
            InputCustomId.savedAs = "CustomDeviceIdInputKey";
            if (!string.IsNullOrEmpty(InputCustomId.savedAs))
            {
                InputCustomId.value = PlayerPrefs.GetString(InputCustomId.savedAs, "1");
            }

            InputForceGameId.savedAs = "CustomGameServerIdKey";
            if (!string.IsNullOrEmpty(InputForceGameId.savedAs))
            {
                InputForceGameId.value = PlayerPrefs.GetString(InputForceGameId.savedAs, "1");
            }

            InputRealmId.savedAs = "CustomRealmIdKey";
            if (!string.IsNullOrEmpty(InputRealmId.savedAs))
            {
                InputRealmId.value = PlayerPrefs.GetString(InputRealmId.savedAs, "Any");
            }
        }

        /// <summary>
        /// Only the first toggle that is on counts. Its index is saved, then mapped to a mode
        /// string. The checks run in this order: index 0 gives an empty string, the second-to-last
        /// gives "custom", the last gives "force_game_id", and any other index gives "_" plus the
        /// index. For example, with 5 toggles, index 2 gives "_2", 3 gives "custom" and 4 gives
        /// "force_game_id". With only 2 toggles, index 1 gives "force_game_id".
        /// </summary>
        public string GetAndKeepSelection()
        {
            for (var i = 0; i < Toggles.Count; i++)
            {
                if (Toggles[i].value)
                {
                    PlayerPrefs.SetInt(CustomPlayerOption, i);
                    if (i == 0)
                    {
                        return string.Empty;
                    }
                    if (i == Toggles.Count - 2)
                    {
                        return "custom";
                    }
                    if (i == Toggles.Count - 1)
                    {
                        return "force_game_id";
                    }
                    return "_" + i;
                }
            }
            // With no toggle on, nothing is saved and the result matches the index-0 case.
            return string.Empty;
        }

        public bool GetAndKeepPreferMainRealm()
        {
            var preferMainRealm = TogglePreferMainRealm.value;
            PlayerPrefs.SetInt(PreferMainRealmOption, preferMainRealm ? 1 : 0);
            return preferMainRealm;
        }

        public bool GetAndKeepSendNetworks()
        {
            var sendNetworks = ToggleSendNetworks.value;
            PlayerPrefs.SetInt(PreferSendNetworksOption, sendNetworks ? 1 : 0);
            return sendNetworks;
        }

        public string GetAndKeepInput()
        {
            var customId = InputCustomId.value;
            PlayerPrefs.SetString(InputCustomId.savedAs, customId);
            return customId;
        }

        public string GetAndKeepForceGameServerIdInput()
        {
            var forcedGameServerId = InputForceGameId.value;
            PlayerPrefs.SetString(InputForceGameId.savedAs, forcedGameServerId);
            return forcedGameServerId;
        }
        
        public string GetAndKeepForceInputRealmIdInput()
        {
            var realmId = InputRealmId.value;
            PlayerPrefs.SetString(InputRealmId.savedAs, realmId);
            return realmId;
        }
    }
}
