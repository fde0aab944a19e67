/*
 * Animates a shader parameter on a UITexture in repeating cycles. A coroutine started in OnEnable
 * eases _fxPercent from the start value to the end value over the tween time, holds it for the
 * pause between tweens, then resets it and begins again. The render callback pushes the current
 * percent, highlight scale and shadow mask colour to the material every time it renders. OnDisable
 * stops the coroutine.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core.Easing;

namespace QUATELOR.Widgets
{
    public class NShiningTextTexture : UITexture
    {
        [SerializeField]
        private float _tweenTime = 3.5f;
        [SerializeField]
        private float _timeBetweenTweens = 1.5f;
        [SerializeField]
        private Ease _ease = Ease.InOutQuint;
        [SerializeField]
        private float _startTweenValue = 0;
        [SerializeField]
        private float _endTweenValue = 1f;

        [SerializeField]
        private float _highlightScale = 1f;

        [SerializeField]
        private Color _shadowMaskColor = new Color(1f, 0f, 0f, 0f);

        /// <summary>
        /// Written by the coroutine and read by OnRender; the two share no other state.
        /// </summary>
        private float _fxPercent = 0f;
        /// <summary>
        /// Not reset in OnEnable or OnDisable, so re-enabling resumes mid-tween.
        /// </summary>
        private float _timePassed = 0f;
        private Coroutine _shineCoroutine;
        
        protected override void OnEnable()
        {
            base.OnEnable();
            // Assigning rather than adding the handler keeps a single callback across repeated
            // enables.
            onRender = OnRender;
            _shineCoroutine = StartCoroutine(ShineCoroutine());
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (_shineCoroutine != null)
            {
                StopCoroutine(_shineCoroutine);
                _shineCoroutine = null;
            }
        }

        private void OnRender(Material mat)
        {
            mat.SetFloat("_FxPercent", _fxPercent);
            mat.SetFloat("_HighlightScale", _highlightScale);
            mat.SetColor("_ShadowMask", _shadowMaskColor);
        }

        private IEnumerator ShineCoroutine()
        {
            while (true)
            {
                // Elapsed time within the current tween.
                _timePassed += Time.deltaTime;
                // With zero overshoot and period the result is the eased fraction. For example,
                // InOutQuint at 1.75 of 3.5 seconds gives 0.5, and the default start and end of 0
                // and 1 turn that into 0.5.
                float lerpValue = EaseManager.Evaluate(_ease, default(EaseFunction), _timePassed, _tweenTime, 0, 0);

                // Once the tween time is reached, the end value is set exactly instead of relying
                // on the eased fraction.
                if (_timePassed + float.Epsilon > _tweenTime)
                {
                    _fxPercent = _endTweenValue;
                }
                else
                {
                    _fxPercent = Mathf.Lerp(_startTweenValue, _endTweenValue, lerpValue);
                    yield return 0;
                    continue;
                }
                
                #region Loop

                // Holds the end value for the pause, then returns to the start value for one frame
                // before the next tween.
                yield return new WaitForSeconds(_timeBetweenTweens);

                _fxPercent = _startTweenValue;

                _timePassed = 0f;

                yield return 0;

                #endregion
            }
        }
    }
}
