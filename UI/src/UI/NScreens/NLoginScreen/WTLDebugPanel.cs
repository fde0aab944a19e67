/*
 * Backs the debug login options with PlayerPrefs. Init(screen) loads the language settings,
 * restores every toggle from integer keys, then hands the panel to the tab controller so each tab
 * toggle can switch panels through ActivateByIndex. GetData later collects player, social network,
 * language, log and entity options into a DebugDataProvider and writes each toggle back under the
 * key LoadToggle read it from. The key strings in Init and GetData must match pair by pair, or a
 * saved value will not be restored.
 */
using System.Collections.Generic;
using Core.Utilities.Extensions;
using UnityEngine;

namespace UI.NScreens.NLoginScreen
{
    /// <summary>
    /// Debug login panel: restores toggles from PlayerPrefs on Init and saves them again when
    /// GetData is read.
    /// </summary>
    public class WTLDebugPanel : MonoBehaviour
    {
        /// <summary>
        /// Tab switcher; it receives this panel in Init and calls ActivateByIndex with a toggle's
        /// position.
        /// </summary>
        [SerializeField]
        WTLDebugTogglesController _toggles;
        /// <summary>
        /// Matched to the controller's toggles by list position, so both lists must keep the same
        /// order.
        /// </summary>
        [SerializeField]
        List<WTLDebugPanelTab> _panels;

        /// <summary>
        /// Supplies the player postfix, the ids, the realm and the network flags read in GetData.
        /// </summary>
        public LoginScreenPlayersToggles CustomPlayerToggles;
        public LoginSocialNetworksToggles CustomFakeSocialNetworksToggles;
        public WTLLanguageController CustomLanguage;
        public UIToggle ToggleOverwriteLogParams;
        public UIToggle ToggleShowDebugWindow;
        public UIToggle ToggleLogsWarnsErrsOnly;
        public UIToggle ToggleEnableUnityLogs;
        public UIToggle ToggleEnableFileLogs;
        public UIToggle ToggleSeeFullEntitiesInfos;
        public UIToggle ToggleSeeAllEntities;

        /// <summary>
        /// Language settings must load before Init, because Init wires the popup list that loading
        /// fetches.
        /// </summary>
        public void Init(LoginScreen screen)
        {
            CustomLanguage.LoadLanguageSettings();
            Init();
            _toggles.Init(this);
        }

        private void Init()
        {
            LoadToggle(ToggleOverwriteLogParams, "Toggle_OverwriteLogParams", 0);
            // Last argument is the default used when the key was never saved; 1 means on.
            LoadToggle(ToggleShowDebugWindow, "Toggle_ShowDebugWindow", 1);
            LoadToggle(ToggleLogsWarnsErrsOnly, "Toggle_LogsWarnsAndErrsOnly", 0);
            LoadToggle(ToggleEnableUnityLogs, "Toggle_UnityLogs", 1);
            LoadToggle(ToggleEnableFileLogs, "Toggle_FileLogs", 1);
            CustomLanguage.Init();
            // Loaded after CustomLanguage.Init, so the language controller's change handler is
            // already attached when this value is set.
            LoadToggle(CustomLanguage.UseSystemLanguage, "Toggle_UseSystemLanguage", 1);
            LoadToggle(ToggleSeeAllEntities, "Toggle_SeeAllEntities", 0);
            LoadToggle(ToggleSeeFullEntitiesInfos, "Toggle_SeeFullEntitiesInfos", 0);

            // Visibility of the log options follows the overwrite toggle only after it changes,
            // not at load.
            ToggleOverwriteLogParams.onChange.AddIfNotPresent(OnOverwriteToggled);
        }

        /// <summary>
        /// With overwrite on, the four log options are shown, and with it off they are hidden;
        /// GetData still reads and saves them while they are hidden.
        /// </summary>
        private void OnOverwriteToggled()
        {
            var overwriteLogParams = ToggleOverwriteLogParams.value;
            ToggleShowDebugWindow.gameObject.SetActive(overwriteLogParams);
            ToggleLogsWarnsErrsOnly.gameObject.SetActive(overwriteLogParams);
            ToggleEnableUnityLogs.gameObject.SetActive(overwriteLogParams);
            ToggleEnableFileLogs.gameObject.SetActive(overwriteLogParams);
        }

        /// <summary>
        /// Only a stored 1 reads as on, so any other number, such as 2, turns the toggle off.
        /// </summary>
        private void LoadToggle(UIToggle toggle, string key, int defaultValue)
        {
            var value = PlayerPrefs.GetInt(key, defaultValue);
            toggle.value = value == 1;
        }

        /// <summary>
        /// Stores exactly 1 or 0, so LoadToggle reads back the same state.
        /// </summary>
        private bool GetAndSaveToggle(UIToggle toggle, string key)
        {
            PlayerPrefs.SetInt(key, toggle.value ? 1 : 0);
            return toggle.value;
        }

        /// <summary>
        /// An index outside the list hides every panel; for example, index 3 with three panels
        /// shows none.
        /// </summary>
        public void ActivateByIndex(int index)
        {
            for (var i = 0; i < _panels.Count; i++)
            {
                _panels[i].gameObject.SetActive(i == index);
            }
        }

        /// <summary>
        /// Clears the web request cache that the request factory uses and logs a warning to mark
        /// it.
        /// </summary>
        public void ClearBundles()
        {
            SA.Network.WebRequestBridge.WebRequestFactory.CacheProvider.ClearCache();
            Debug.LogWarning("CleanCache");
        }
        
        /// <summary>
        /// Reading the data also persists every option, so each call overwrites saved preferences.
        /// </summary>
        public DebugDataProvider GetData()
        {
            // UseParamsLogs is the inverse of the overwrite toggle, so overwrite on gives false
            // and saves 1 under its key.
            var data = new DebugDataProvider
            {
                CustomPlayerPostfix = CustomPlayerToggles.GetAndKeepSelection(),
                CustomPlayerInputId = CustomPlayerToggles.GetAndKeepInput(),
                CustomForceGameId = CustomPlayerToggles.GetAndKeepForceGameServerIdInput(),

                CustomPrimarySocialNetworkSelection = CustomFakeSocialNetworksToggles.GetAndKeepPrimaryNetworkSelection(),
                CustomSecondarySocialNetworkSelection =
                    CustomFakeSocialNetworksToggles.GetAndKeepSecondaryNetworkSelection(),

                UseSystemLanguage = GetAndSaveToggle(CustomLanguage.UseSystemLanguage, "Toggle_UseSystemLanguage"),
                SelectedLanguage = CustomLanguage.GetSelectedLanguage(),
                UseParamsLogs = !GetAndSaveToggle(ToggleOverwriteLogParams, "Toggle_OverwriteLogParams"),
                LogsWarnsAndErrorsOnly = GetAndSaveToggle(ToggleLogsWarnsErrsOnly, "Toggle_LogsWarnsAndErrsOnly"),
                WriteLogsToFile = GetAndSaveToggle(ToggleEnableFileLogs, "Toggle_FileLogs"),
                WriteLogsToUnityConsole = GetAndSaveToggle(ToggleEnableUnityLogs, "Toggle_UnityLogs"),
                DebugWindow = GetAndSaveToggle(ToggleShowDebugWindow, "Toggle_ShowDebugWindow"),

                SeeAllEntities = GetAndSaveToggle(ToggleSeeAllEntities, "Toggle_SeeAllEntities"),
                SeeFullEntitiesInfos = GetAndSaveToggle(ToggleSeeFullEntitiesInfos, "Toggle_SeeFullEntitiesInfos"),
                PreferMainRealm = CustomPlayerToggles.GetAndKeepPreferMainRealm(),
                SendSocialNetworks = CustomPlayerToggles.GetAndKeepSendNetworks(),
                TargetRealm = CustomPlayerToggles.GetAndKeepForceInputRealmIdInput()
            };

            return data;
        }
    }

    /// <summary>
    /// Holds no logic; only its GameObject is switched on and off by ActivateByIndex.
    /// </summary>
    public class WTLDebugPanelTab : MonoBehaviour
    {
    }

    /// <summary>
    /// Tab switcher: the first tab starts selected and turning a toggle on shows the panel with the
    /// same index.
    /// </summary>
    public class WTLDebugTogglesController : MonoBehaviour
    {
        [SerializeField]
        List<UIToggle> _toggles;

        /// <summary>
        /// Uses Add rather than AddIfNotPresent, so a second Init attaches another handler to each
        /// toggle.
        /// </summary>
        public void Init(WTLDebugPanel panel)
        {
            for (var i = 0; i < _toggles.Count; i++)
            {
                // Copied per iteration so each handler keeps its own index and toggle.
                var index = i;
                UIToggle toggle = _toggles[i];
                // Set before the handler is added, so this first selection does not itself call
                // ActivateByIndex.
                toggle.value = index == 0;
                toggle.onChange.Add(new EventDelegate(() =>
                {
                    // A toggle turning off also raises onChange; this check lets only the newly
                    // selected tab switch panels.
                    if (toggle.value)
                    {
                        panel.ActivateByIndex(index);
                    }
                }));
            }
        }
    }
}
