using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace UI.NScreens
{
    public class RallyListScreenVisualController : MonoBehaviour
    {
        [SerializeField] private float _listsEaseTime;
        [SerializeField] private Ease _easeType;
        [SerializeField] private List<UIWidget> _tweenTargets;

        private Tweener _alphaTweener;
        private float _currentContentsAlpha;

        public void StartUpdateTween()
        {
            if (!gameObject.activeInHierarchy) return;

            _alphaTweener?.Kill(true);
            _currentContentsAlpha = 0;
            _tweenTargets.ForEach(w => w.alpha = 0);
            _alphaTweener = DOTween.To(() => _currentContentsAlpha, TweenAlphaHandler, 1f, _listsEaseTime).SetEase(_easeType).SetAutoKill(true);
        }

        private void TweenAlphaHandler(float alpha)
        {
            _currentContentsAlpha = alpha;
            _tweenTargets.ForEach(w => w.alpha = alpha);
        }
    }
}
