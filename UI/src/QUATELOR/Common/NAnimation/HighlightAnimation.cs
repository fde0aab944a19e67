/*
 * Pulses an NGUI widget's alpha with a DOTween tween that loops forever, and keeps at most one
 * such tween alive at a time. Activate and Deactivate both kill the previous tween through Stop
 * first, and OnDestroy does the same.
 */
using DG.Tweening;
using UnityEngine;

namespace QUATELOR.Common.NAnimation
{
    /// <summary>
    /// A looping pulse of a widget's alpha. Activate shows the widget and starts the pulse;
    /// Deactivate stops it and hides the widget.
    /// </summary>
    public class HighlightAnimation : MonoBehaviour
    {
        [SerializeField] private UIWidget _widget;
        [SerializeField] private float _minAlpha = 0.2f;
        [SerializeField] private float _maxAlpha = 1f;
        [SerializeField] private float _halfPeriod = 0.5f;

        private Tween _tween;

        public void Activate()
        {
            // Killing an earlier tween first stops repeated Activate calls from stacking two
            // tweens on the same alpha.
            Stop();
            if (_widget == null)
            {
                return;
            }

            _widget.gameObject.SetActive(true);
            _widget.alpha = _minAlpha;
            // Rises from _minAlpha to _maxAlpha over _halfPeriod seconds. Infinite Yoyo loops then
            // play it back, so one full pulse takes twice _halfPeriod, which is 1 second with the
            // defaults.
            _tween = DOTween.To(() => _widget.alpha, a => _widget.alpha = a, _maxAlpha, _halfPeriod)
                            .SetLoops(-1, LoopType.Yoyo);
        }

        public void Deactivate()
        {
            Stop();
            if (_widget != null)
            {
                // Alpha is zeroed as well as the object hidden, so the widget is fully clear even
                // if something re-enables the object.
                _widget.alpha = 0f;
                _widget.gameObject.SetActive(false);
            }
        }

        private void Stop()
        {
            if (_tween != null)
            {
                _tween.Kill();
                _tween = null;
            }
        }

        private void OnDestroy()
        {
            // Kills the tween so it does not keep writing to a widget that is being destroyed.
            Stop();
        }
    }
}
