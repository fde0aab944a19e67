/*
 * Holds debug options as plain settable properties. Only the heap display flag gets an initial
 * value, read from player prefs: a stored 1 turns it on, and any other value leaves it off.
 */
using UnityEngine;

namespace UI.NScreens.NLoginScreen
{
    public class DebugDataProvider
    {
        public string CustomPlayerPostfix { get; set; }
        public string CustomPlayerInputId { get; set; }

        public string CustomForceGameId { get; set; }

        public int CustomPrimarySocialNetworkSelection { get; set; }
        public int CustomSecondarySocialNetworkSelection { get; set; }

        public bool UseSystemLanguage { get; set; }

        public string SelectedLanguage { get; set; }

        public bool UseParamsLogs { get; set; }
        public bool WriteLogsToUnityConsole { get; set; }
        public bool WriteLogsToFile { get; set; }
        public bool LogsWarnsAndErrorsOnly { get; set; }

        public bool DebugWindow { get; set; }
        public bool DebugWindowShowHeap { get; set; }

        
        public bool DisableFlightsLines { get; set; }
        public bool SeeFullEntitiesInfos { get; set; }
        public bool SeeAllEntities { get; set; }

        public bool PreferMainRealm { get; set; }

        public string TargetRealm { get; set; }

        public bool SendSocialNetworks { get; set; }
        
        public DebugDataProvider()
        {
            int defaultValue = 0;
            // A missing key returns 0, so the flag starts off.
            DebugWindowShowHeap = PlayerPrefs.GetInt("DebugShowHeap", defaultValue) == 1;
        }
    }
}
