/*
 * Shows error dialogs and plain OK message dialogs through the wrapped QUATELORDialog. Before an
 * error dialog opens, it clears the game client's load flag and uninitializes the tutorial. When
 * the dialog closes, the chosen behaviour may reload the application, soft-reload it, or force a
 * reconnect if a tutorial was running.
 */
using Client.Wrappers.Tutorial;
using Core;
using UI.NDialogs;
using UI.NDialogs.DialogError;
using UI.NDialogs.DialogMessage;
using UnityEngine;
using QUATELOR.Localization;

namespace QUATELOR.Deprecated.Dialogs
{
    /// <summary>
    /// Shows error and plain message dialogs through the wrapped QUATELORDialog.
    /// </summary>
    public class QUATELORDialogWrapper : INUIDialogWrapper
    {
        /// <summary>
        /// What happens when the error dialog closes. JustClose has no branch in the close
        /// callback, so the dialog simply closes.
        /// </summary>
        public enum ErrorDialogBehaviour
        {
            JustClose,
            ReloadOnClose,
            SoftReloadOnClose,
        }

        private readonly QUATELORDialog _dialogManager;

        public QUATELORDialogWrapper(QUATELORDialog dialogManager)
        {
            _dialogManager = dialogManager;
        }

        public void ShowError(string title, string text, string buttonText, ErrorDialogBehaviour closeBehaviour)
        {
            if (GameClient.Instance != null)
            {
                GameClient.Instance.IsLoadGame = false;
            }

            // Read before Uninitialize so that the close callback sees the tutorial state that
            // held when the error was raised.
            var isTutorialMode = TutorialHelper.IsInTutorialMode;

            TutorialHelper.Uninitialize();

            _dialogManager.Show(QUATELORDialogType.Error, new ErrorDialogParameters(title, text, buttonText), result =>
            {
                if (closeBehaviour == ErrorDialogBehaviour.ReloadOnClose)
                {
                    Debug.LogWarning("ReloadOnClose");

                    // In tutorial mode, both reload behaviours force a reconnect with true instead
                    // of going through the preloader.
                    if (isTutorialMode)
                    {
                        Debug.LogWarning("Tutorial ReloadOnClose");
                        GameClient.Instance.ForceReconnect(isTutorialMode);
                        return;
                    }

                    MainApplication.Instance.PreloaderManager.Reload();
                }
                else if (closeBehaviour == ErrorDialogBehaviour.SoftReloadOnClose)
                {
                    Debug.LogWarning("SoftReloadOnClose");

                    if (isTutorialMode)
                    {
                        Debug.LogWarning("Tutorial SoftReloadOnClose");
                        GameClient.Instance.ForceReconnect(isTutorialMode);
                        return;
                    }

                    MainApplication.Instance.PreloaderManager.ReloadSoft();
                }
            });
        }

        public void ShowOkMessage(string text)
        {
            // The message dialog has an empty title and a single localized OK button, and no close
            // callback is passed.
            _dialogManager.Show(QUATELORDialogType.Message, new MessageDialogParameters(string.Empty, text, NLocaleSystem.GetString("Common_OkBtn")));
        }
    }
}
