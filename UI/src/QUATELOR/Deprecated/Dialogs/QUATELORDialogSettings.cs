/*
 * Supplies the asset path for each dialog type, loading the type-to-path table from embedded
 * settings on the first lookup; unknown types give an empty string.
 */
using System.Collections.Generic;
using GameSettings;
using static GameSettings.SettingsLoader;

namespace QUATELOR.Deprecated.Dialogs
{
    public static class QUATELORDialogSettings
    {
        private static Dictionary<QUATELORDialogType, string> _pathByDialogType = new Dictionary<QUATELORDialogType, string>();
        private static bool _inited;

        public static string GetPathFor(QUATELORDialogType type)
        {
            InitIfNotYet();

            if (_pathByDialogType.ContainsKey(type))
            {
                return _pathByDialogType[type];
            }

            return string.Empty;
        }

        private static void InitIfNotYet()
        {
            if (_inited)
            {
                return;
            }

            _pathByDialogType = SettingsLoader.LoadPathByType<QUATELORDialogSource, QUATELORDialogType>("EmbeddedSettings/QUATELOR/DialogSettings");
            // Set only after the load returns, so a load that throws is retried on the next
            // lookup.
            _inited = true;
        }
    }

    [System.Serializable]
    public class QUATELORDialogSource : IPathByTypeSource
    {
        public string Path { get; set; }
        public QUATELORDialogType DialogType;
        
        /// <summary>
        /// Exposes the enum boxed so the generic settings loader can key the table by it.
        /// </summary>
        public object Type
        {
            get { return DialogType; }
        }
    }
}
