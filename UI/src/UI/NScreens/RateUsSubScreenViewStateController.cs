/*
 * Shows the panel for the current rate-us mode and fades the content in over half a second.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace UI.NScreens
{
    // Класс-контроллер состоянии окна
    public class RateUsSubScreenViewStateController : MonoBehaviour
    {
        [SerializeField] private UIWidget _content;
        [SerializeField] private List<GameObject> _screenModes;
        private Tweener _modeSwitchTweener;
        private float _currentContentsAlpha;

        //Переключение окна при посылке аттрибута
        public void SwitchMode(RateUsMode currentMode)
        {
            // The panel list must follow the RateUsMode values: the child at index (int)mode is
            // activated and all the others are hidden.
            for (int i = 0; i < _screenModes.Count; ++i)
            {
                GameObject content = _screenModes[i];
                bool desiredState = i == (int)currentMode;

                if (content.activeSelf != desiredState)
                    content.SetActive(desiredState);
            }

            TweenModeSwitch();
        }

        //Запуск твина
        private void TweenModeSwitch()
        {
            // Killing with completion makes a running fade finish instantly before the new fade
            // restarts from zero alpha.
            if (_modeSwitchTweener != null)
                _modeSwitchTweener.Kill(true);

            _currentContentsAlpha = 0f;
            _content.alpha = 0f;

            // Tweens from 0 to 1 with an in-out sine ease; the handler copies each value into the
            // field that the getter reads.
            _modeSwitchTweener = DOTween.To(() => _currentContentsAlpha, TweenAlphaHandler, 1, 0.5f)
                .SetEase(Ease.InOutSine).SetAutoKill(true);
        }

        //Хэндлер твина
        private void TweenAlphaHandler(float alpha)
        {
            _currentContentsAlpha = alpha;
            _content.alpha = alpha;
        }
    }
}
