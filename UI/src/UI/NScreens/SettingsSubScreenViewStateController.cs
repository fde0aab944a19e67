/*
 * Shows the section object for the current settings mode and fades the content in from transparent
 * over 0.5 seconds.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace UI.NScreens
{
	public class SettingsSubScreenViewStateController : MonoBehaviour
    {
        [SerializeField] private UIWidget _content;
        [SerializeField] private List<GameObject> _screenModes;

        private Tweener _modeSwitchTweener;
        private float _currentContentsAlpha;

        public void SwitchMode(SettingsMode currentMode)
        {
            for (var i = 0; i < _screenModes.Count; ++i)
            {
                GameObject screenMode = _screenModes[i];
                // The list index is compared with the mode's integer value, so the order of
                // _screenModes must match SettingsMode.
                bool activeState = i == (int)currentMode;
                if (screenMode.activeSelf != activeState)
                    screenMode.SetActive(activeState);
            }

            TweenModeSwitch();
		}

        private void TweenModeSwitch()
        {
            // Kill(true) completes any running fade, setting alpha to 1, before the lines below
            // reset it to 0 and start a new fade.
            _modeSwitchTweener?.Kill(true);

            _currentContentsAlpha = 0;
            _content.alpha = 0;

            _modeSwitchTweener = DOTween.To(() => _currentContentsAlpha, TweenAlphaHandler, 1, 0.5f)
                .SetEase(Ease.InOutSine)
                .SetAutoKill();
        }

        private void TweenAlphaHandler(float alpha)
        {
            _currentContentsAlpha = alpha;
            _content.alpha = alpha;
        }
    }
}
