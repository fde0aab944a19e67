/*
 * Single-button message dialog. Awake wires the OK button once, and Init fills the title, text,
 * icon and button label from MessageDialogParameters and stores the callback. The OK button or the
 * back key then reports a MessageDialogResult through it.
 */
using System;
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Widgets.Buttons;
using UI.NScreens;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace UI.NDialogs.DialogMessage
{
    /// <summary>
    /// Dialog contains title, message and button ok
    /// </summary>
    public sealed class MessageDialog : MonoBehaviour, IDialog
    {
        [SerializeField] private DialogContent _dialogContent;
        [SerializeField] private NLocalizedButton _labelButtonOk;

        private Action<INUIDialogResult> _onFinished;

        #region IDialog

        public void Init(INUIDialogParameters parameters, Action<INUIDialogResult> onFinished)
        {
            var messageDialogParameters = (MessageDialogParameters) parameters;

            _onFinished = onFinished;
            _labelButtonOk.SetText(messageDialogParameters.ButtonText);
            _dialogContent.Setup(messageDialogParameters.Title, messageDialogParameters.Text, messageDialogParameters.Icon);
        }

        #endregion

        public void OnButtonClick()
        {
            _onFinished(new MessageDialogResult());
        }

        private void Awake()
        {
            // Registered in Awake rather than Init, so calling Init again does not register the
            // handler again; AddIfNotPresent also guards against duplicates.
            _labelButtonOk.onClick.AddIfNotPresent(OnButtonClick);
        }

        private void Update()
        {
            if (MainApplication.Instance.BackKey.ConsumeBackKey())
            {
                OnButtonClick();
            }
        }
    }
}
