/*
 * Fades a set of configured widgets from transparent to opaque when the league lists refresh.
 * StartUpdateTween sets every target to zero alpha and starts a DOTween tween. The tween's setter,
 * TweenAlphaHandler, copies each step's value to all the widgets.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace UI.NScreens.LeagueScreen
{
    public class LeagueScreenViewStateController : MonoBehaviour
    {
        [SerializeField]
        private float _listsEaseTime;
        [SerializeField]
        private Ease _easeType;
        [SerializeField]
        private List<UIWidget> _tweenTargets;

        private Tweener _alphaTweener;
        private float _currentContentsAlpha;

        public void StartUpdateTween()
        {
            // On an inactive object the fade is skipped, and widget alpha stays as it was.
            if (!gameObject.activeInHierarchy) return;

            // Kill(true) completes the running tween first, so an interrupted fade jumps to full
            // alpha before the new one restarts from zero.
            if (_alphaTweener != null) _alphaTweener.Kill(true);

            _currentContentsAlpha = 0;
            _tweenTargets.ForEach(w => w.alpha = 0);

            _alphaTweener = DOTween.To(() => _currentContentsAlpha, TweenAlphaHandler, 1, _listsEaseTime)
                .SetEase(_easeType).SetAutoKill();
        }

        private void TweenAlphaHandler(float alpha)
        {
            _currentContentsAlpha = alpha;
            _tweenTargets.ForEach(w => w.alpha = alpha);
        }
    }
}
