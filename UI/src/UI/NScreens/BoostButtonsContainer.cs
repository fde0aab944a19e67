/*
 * Keeps just one of two shield buttons active, chosen by whether the user is an aggressor. Refresh
 * runs on enable and again every frame from Update, so a change in aggressor status shows up
 * without any event. Clicking the blocked variant opens the aggressor popup.
 */
using Client.Helpers;
using Core.Utilities.Extensions;
using UnityEngine;

namespace UI.NScreens
{
    public class BoostButtonsContainer : MonoBehaviour
    {
        [SerializeField] private GameObject _shieldBoostButton;
        [SerializeField] private UIButton _shieldBlockedButton;

        #region Button state handler

        /// <summary>
        /// Registered in Start, and runs only for the blocked variant.
        /// </summary>
        private void OnShieldBlockedClick()
        {
            UserHelper.ShowAggressorPopup();
        }
        #endregion
        private void Refresh()
        {
            if (UserHelper.IsAggressor)
            {
                // Each activeSelf check avoids calling SetActive when the button is already in the
                // wanted state.
                if (_shieldBoostButton.activeSelf)
                {
                    _shieldBoostButton.gameObject.SetActive(false);
                }
                if (!_shieldBlockedButton.gameObject.activeSelf)
                {
                    _shieldBlockedButton.gameObject.SetActive(true);
                }
            }
            else
            {
                if (!_shieldBoostButton.activeSelf)
                {
                    _shieldBoostButton.gameObject.SetActive(true);
                }
                if (_shieldBlockedButton.gameObject.activeSelf)
                {
                    _shieldBlockedButton.gameObject.SetActive(false);
                }
            }
        }

        private void OnEnable()
        {
            Refresh();
        }

        private void Start()
        {
            // AddIfNotPresent keeps the click handler from being added more than once.
            _shieldBlockedButton.onClick.AddIfNotPresent(OnShieldBlockedClick);
        }

        private void Update()
        {
            Refresh();
        }
    }
}
