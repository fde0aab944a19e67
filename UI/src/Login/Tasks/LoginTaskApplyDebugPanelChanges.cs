/*
 * Applies the stored language and chat region preferences once, setting Succeded inside Enter.
 */
using Client.Helpers;
using Core;
using Core.SceneLoader.TaskManager;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace Login.Tasks
{
    public class LoginTaskApplyDebugPanelChanges : BaseTaskWithResult
    {
        public override void Enter()
        {
            base.Enter();
            SetLocaleLanguage();
            SetChatRegion();
            Result = TaskExecuteResult.Succeded;
        }

        /// <summary>
        /// A saved language takes priority over the locale system's current one. With none saved,
        /// the current one is written back, so the preference holds a value from then on.
        /// </summary>
        private static void SetLocaleLanguage()
        {
            var prefLang = MainApplication.Instance.Preferences.Language;
            if (!string.IsNullOrEmpty(prefLang))
            {
                NLocaleSystem.Lang = prefLang;
            }
            else
            {
                MainApplication.Instance.Preferences.Language = NLocaleSystem.Lang;
            }
        }
        
        private static void SetChatRegion()
        {
            GameParameters.Regions chatReg = MainApplication.Instance.Preferences.ChatRegion;
            // Only RegionNone is replaced, using the region ChatHelper reports as the default; any
            // region already chosen is kept.
            if (chatReg == GameParameters.Regions.RegionNone)
            {
                MainApplication.Instance.Preferences.ChatRegion = ChatHelper.GetDefaultChatRegion().Region;
            }
        }
    }
}
