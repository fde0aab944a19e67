/*
 * A context-menu entry that shows a localized label, sets its view state and button to enabled or
 * disabled, and raises OptionPressedEvent with its stored index when clicked. The click handler is
 * attached in OnEnable and detached in OnDisable, so a hidden entry raises no events.
 */
using System;
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Widgets.Buttons;
using UnityEngine;
using static VSM_ContextMenuItem;

namespace UI.NStandalones
{
    public class ContextMenuStandaloneWidgetListItem : MonoBehaviour
    {
        #region Properties and fields

        public event Action<int> OptionPressedEvent;

        [SerializeField]
        private NLocalizedButton _button;
        [SerializeField]
        private ViewStateControllerContextMenuItem _viewStateController;

        /// <summary>
        /// Stays -1 until Setup runs, so a click before Setup reports -1.
        /// </summary>
        private int _index = -1;

        #endregion Properties and fields

        #region Public methods

        public void Setup(string localeString, int index, bool isAvailable)
        {
            _index = index;
            _button.Setup(localeString);
            
            // Activating the object first lets OnEnable attach the click handler before the button
            // is enabled.
            gameObject.SetActive(true);
            _viewStateController.SwitchIntoState(Managers.ButtonState.ToString(), isAvailable ? ButtonState.Enabled.ToString() : ButtonState.Disabled.ToString(), 0f, Ease.Flash, false);
            if (isAvailable)
                _button.Enable();
            else
                _button.Disable();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        #endregion Public methods

        #region Private methods

        private void OnEnable()
        {
            _button.onClick.AddIfNotPresent(OnOptionPressed);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveIfPresent(OnOptionPressed);
        }

        /// <summary>
        /// With no subscribers, a click does nothing.
        /// </summary>
        private void OnOptionPressed() => OptionPressedEvent?.Invoke(_index);

        #endregion Private methods
    }
}
