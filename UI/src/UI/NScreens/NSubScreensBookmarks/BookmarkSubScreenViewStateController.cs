/*
 * Shows the panel for the current bookmark mode and fades the content in. SwitchMode activates
 * only the GameObject in _screenModes whose index equals the mode's integer value and deactivates
 * the rest. It then restarts a 0.5-second alpha tween from 0 to 1.
 */
using System.Collections.Generic;
using DG.Tweening;
using QUATELOR.Common.BaseMVVM;
using UnityEngine;

namespace UI.NScreens.NSubScreensBookmarks
{
    public class BookmarkSubScreenViewStateController : MonoBehaviour
    {
        [SerializeField] private UIWidget _content;
        [SerializeField] private List<GameObject> _screenModes;

        private Tweener _modeSwitchTweener;
        private float _currentContentsAlpha;

        public void SwitchMode(BookmarkMode currentMode)
        {
            for (int modeIndex = 0; modeIndex < _screenModes.Count; modeIndex++)
            {
                GameObject screenGO = _screenModes[modeIndex];
                // The list must therefore follow the BookmarkMode value order. A mode value past
                // the end of the list leaves every panel inactive.
                bool modeIsActive = modeIndex == (int)currentMode;
                var view = screenGO.GetComponent<ScreenViewBase<BookmarkSlotsViewModel, BookmarkSlotsViewParams>>();
                if (screenGO.activeSelf != modeIsActive) { screenGO.SetActive(modeIsActive); }
            }

            TweenModeSwitch();
        }

        private void TweenModeSwitch()
        {
            // Kill(true) completes any running fade first, so quick successive switches never
            // drive the same alpha from two tweens.
            if (_modeSwitchTweener != null) { _modeSwitchTweener.Kill(true); }

            _currentContentsAlpha = 0F;
            _content.alpha = 0F;

            _modeSwitchTweener =
                DOTween
                    .To(() => _currentContentsAlpha, TweenAlphaHandler, 1f, 0.5f)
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
