/*
 * Error dialog that shows a title and text in its production content, optionally with an exit
 * button, and reports a plain result through the callback given to Init. Init hides the debug
 * content and the copy button, then subscribes the button handlers. OnDisable removes them, and
 * AddIfNotPresent keeps repeated Init calls from stacking duplicate handlers. The continue button
 * and the back key both finish the dialog with an empty ErrorDialogResult.
 */
using System;
using Core;
using Core.ErrorHandling;
using Core.Utilities.Extensions;
using QUATELOR.Deprecated.Dialogs;
using SA.Common.SharedProviders.Reporter;
using UI.NScreens;
using UnityEngine;
using QUATELOR;

namespace UI.NDialogs.DialogError
{
    /// <summary>
    /// Dialog is used to show message from exceptions which can be got after executing of any callbacks
    /// </summary>
    public sealed class ErrorDialog : MonoBehaviour, IDialog
    {
        [SerializeField] private UIButton _buttonCopy;
        [SerializeField] private UIButton _buttonExit;
        [SerializeField] private UIButton _buttonContinue;
        [SerializeField] private UIButton _buttonHelp;
        [SerializeField] private DialogContent _productionContent;
        [SerializeField] private GameObject _debugContent;

        public UILabel LabelTitle;
        public UILabel LabelTextDebug;

        /// <summary>
        /// Set by Init; the continue button and the back key invoke it, so Init must run before
        /// either is used.
        /// </summary>
        private Action<INUIDialogResult> _onFinished;

        #region BUTTONS

        public void OnButtonClick()
        {
            _onFinished(new ErrorDialogResult());
        }

        public void OnButtonExit()
        {
            // Quits the application outright instead of reporting a result through the callback.
            Application.Quit();
        }

        public void OnButtonClipboard()
        {
            var clipboardText = string.Empty;
            try
            {
                // Clipboard text is the debug label followed by the shared actions reporter's
                // snapshot; if fetching the snapshot throws, the exception text is appended
                // instead so something is still copied.
                clipboardText = clipboardText + LabelTextDebug.text + "\n" + SharedActionsReporter.Instance.Get().GetSnapshot();
            }

            catch (Exception e)
            {
                clipboardText += "Error getting snapshot " + e;
            }

            try
            {
                // Clipboard failures are swallowed so the error report below is still sent.
                GUIUtility.systemCopyBuffer = clipboardText;
            }
            catch (Exception)
            {
            }


            ErrorReporter.SendErrorToFlog("Manual", LabelTitle.text, LabelTextDebug.text, string.Empty, string.Empty,
                true);
        }

        #endregion

        #region IDialog

        public void Init(INUIDialogParameters parameters, Action<INUIDialogResult> onFinished)
        {
            _onFinished = onFinished;
            var dialogParameters = (ErrorDialogParameters) parameters;
            _productionContent.gameObject.SetActive(true);
            _debugContent.SetActive(false);

            _buttonCopy.gameObject.SetActive(false);
            // The exit button is shown only when the caller's parameters request it.
            _buttonExit.gameObject.SetActive(dialogParameters.ButtonExitShow);

            _productionContent.Setup(dialogParameters.Title, dialogParameters.Text);

            Subscribe();
        }

        private void OnButtonHelpshift()
        {
            ErrorReporter.SendSupportMessage();
            MainApplication.Instance.MainHelpShift.ShowConversation();
        }

        #endregion

        private void Update()
        {
            // The back key is consumed each frame the dialog is enabled and is treated like the
            // continue button.
            if (MainApplication.Instance.BackKey.ConsumeBackKey())
            {
                OnButtonClick();
            }
        }

        private void OnDisable()
        {
            Unsubscribe();
        }

        private void Subscribe()
        {
            EventDelegateListExtensions.AddIfNotPresent(_buttonCopy.onClick, OnButtonClipboard);
            EventDelegateListExtensions.AddIfNotPresent(_buttonExit.onClick, OnButtonExit);
            EventDelegateListExtensions.AddIfNotPresent(_buttonContinue.onClick, OnButtonClick);
            EventDelegateListExtensions.AddIfNotPresent(_buttonHelp.onClick, OnButtonHelpshift);
        }

        private void Unsubscribe()
        {
            EventDelegateListExtensions.RemoveIfPresent(_buttonCopy.onClick, OnButtonClipboard);
            EventDelegateListExtensions.RemoveIfPresent(_buttonExit.onClick, OnButtonExit);
            EventDelegateListExtensions.RemoveIfPresent(_buttonContinue.onClick, OnButtonClick);
            EventDelegateListExtensions.RemoveIfPresent(_buttonHelp.onClick, OnButtonHelpshift);
        }
    }
}
