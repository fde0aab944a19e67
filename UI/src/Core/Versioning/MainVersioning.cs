using System;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NDialogs.DialogMessage;
using UnityEngine;

namespace Core.Versioning
{
    /// <summary>
    /// What this build of the client offers, and the dialogs about versions: a feature the
    /// application settings list as unavailable answers false to CheckIfAvailable (the caller
    /// then shows "coming soon" or skips it), and a client the server no longer accepts gets the
    /// update dialog, which opens the store page and reloads.
    /// </summary>
    public class MainVersioning : MonoBehaviour
    {
        public enum Functionality
        {
            Corporations,
            BattleFx,
            DefeatFx,
            FacebookLogin,
            Promos,
            StarGate
        }

        public bool CheckIfAvailable(Functionality functionality)
        {
            return CheckIfAvailable(functionality.ToString());
        }

        /// <summary>
        /// A building, or a building specialization, is unavailable when the settings list its id
        /// (as StarGate is listed by its functionality name).
        /// </summary>
        public bool CheckIfAvailable(BuildingParams building)
        {
            return building == null || CheckIfAvailable(building.Id);
        }

        public bool CheckIfAvailable(BuildingParams.SpecializationType specialization)
        {
            return CheckIfAvailable(specialization.ToString());
        }

        public bool CheckIfAvailable(string name)
        {
            var app = MainApplication.Instance;
            var settings = app != null ? app.ApplicationSettings : null;
            if (settings == null || settings.UnavailableFunctionalities == null || string.IsNullOrEmpty(name))
            {
                return true;
            }

            return !settings.UnavailableFunctionalities.Exists(item =>
                string.Equals(item, name, StringComparison.OrdinalIgnoreCase));
        }

        public void ShowComingSoon()
        {
            MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message,
                new MessageDialogParameters(NLocaleSystem.GetString("coming_soon_title"),
                    NLocaleSystem.GetString("coming_soon_message"), NLocaleSystem.GetString("Common_OkBtn")),
                null);
        }

        public void ShowUpdateDialog()
        {
            var app = MainApplication.Instance;
            app.DialogManager.Show(QUATELORDialogType.Message,
                new MessageDialogParameters(NLocaleSystem.GetString("update_needed_title"),
                    NLocaleSystem.GetString("update_needed_message"), NLocaleSystem.GetString("update_needed_button")),
                result =>
                {
                    var url = app.ApplicationSettings != null ? app.ApplicationSettings.StoreUrl : null;
                    if (!string.IsNullOrEmpty(url))
                    {
                        Application.OpenURL(url);
                    }

                    app.PreloaderManager.Reload();
                });
        }
    }
}
