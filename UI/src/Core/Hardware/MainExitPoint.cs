/*
 * Asks the player to confirm quitting in a localized yes/no dialog and quits only when yes is
 * chosen. In the editor, where Application.Quit has no effect, it shows an info popup instead.
 * ForceQuit quits at once without asking.
 */
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using QUATELOR.Popups;
using UI.NDialogs.DialogYesNo;
using UnityEngine;


namespace Core.Hardware
{
    public class MainExitPoint
    {
        public void ShowQuitDialog()
        {
            MainApplication.Instance.DialogManager.Show(
                QUATELORDialogType.YesNo, 
                new YesNoDialogParameters(string.Empty, NLocaleSystem.GetString("BaseScreen_ExitGame"), 
                    NLocaleSystem.GetString("Common_YesBtn"), NLocaleSystem.GetString("Common_NoBtn"), string.Empty),
                (result) =>
                    {
                        // The cast assumes a YesNo dialog always hands back a YesNoDialogResult;
                        // any other result type would throw here.
                        YesNoDialogResult dialogResult = (YesNoDialogResult) result;
                        
                        if (!dialogResult.YesClicked)
                        {
                            return;
                        }

                        if (!Application.isEditor)
                        {
                            Application.Quit();
                        }
                        else
                        {
                            MainApplication.Instance.UIPopupSystem.CreateGreenInfoPopup("Cannot exit the play mode in editor");
                        }
                    });
        }

        /// <summary>
        /// Skips the dialog and the editor check, so in the editor this call does nothing visible.
        /// </summary>
        public void ForceQuit()
        {
            Application.Quit();
        }
    }
}
