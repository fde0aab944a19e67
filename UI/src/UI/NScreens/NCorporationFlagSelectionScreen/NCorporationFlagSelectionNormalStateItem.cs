/*
 * Turns presses on three buttons into one integer callback: the first emblem button reports 0, the
 * second emblem button reports 1 and the background button reports 2. The handlers are attached in
 * OnEnable and detached in OnDisable, so the buttons report only while this component is enabled.
 * SetAction can be called at any time to change who receives the index.
 */
using System;
using Core.Utilities.Extensions;
using UI.NScreens.NCorporationFlagSelectionScreen;
using UnityEngine;

namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    public class NCorporationFlagSelectionNormalStateItem : MonoBehaviour
    {
        [SerializeField]
        private UIButton _firstEmblemButton;
        [SerializeField]
        private UIButton _secondEmblenButton;
        [SerializeField]
        private UIButton _backgroundButton;

        /// <summary>
        /// Receives the pressed button's index. While it is null, presses are ignored. Each
        /// SetAction call replaces it rather than adding to it.
        /// </summary>
        private Action<int> _pressCallback;

        /// <summary>
        /// Runs on every enable, so the handlers detached in OnDisable are attached again.
        /// </summary>
        void OnEnable()
        {
            _firstEmblemButton.onClick.AddIfNotPresent(OnFirstEmblemButtonPressed);
            _secondEmblenButton.onClick.AddIfNotPresent(OnSecondEmblemButtonPressed);
            _backgroundButton.onClick.AddIfNotPresent(OnBackgroundButtonPressed);
        }

        private void OnDisable()
        {
            _firstEmblemButton.onClick.RemoveIfPresent(OnFirstEmblemButtonPressed);
            _secondEmblenButton.onClick.RemoveIfPresent(OnSecondEmblemButtonPressed);
            _backgroundButton.onClick.RemoveIfPresent(OnBackgroundButtonPressed);
        }

        public void SetAction(Action<int> callback)
        {
            _pressCallback = callback;
        }

        /// <summary>
        /// Every handler passes a fixed index, and the receiver uses that index to choose a color
        /// slot.
        /// </summary>
        private void OnFirstEmblemButtonPressed()
        {
            if (_pressCallback != null)
            {
                _pressCallback(0);
            }
        }

        private void OnSecondEmblemButtonPressed()
        {
            if (_pressCallback != null)
            {
                _pressCallback(1);
            }
        }

        private void OnBackgroundButtonPressed()
        {
            if (_pressCallback != null)
            {
                _pressCallback(2);
            }
        }
    }
}
