/*
 * Tweens an object's uniform scale with DOTween and keeps its active state in step. Shrinking to
 * zero deactivates the object at the end, and any other target activates it at once. Only one size
 * tween runs at a time, because a new call kills the previous one.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Game.Common.Visual
{
    public class BasicAnimator : MonoBehaviour
    {
        private Sequence _sizeAnimationSequence;

        public void AnimateSize(float to, float animationTime, Ease easing, float from = float.MinValue)
        {
            float sizePercent;
            if (_sizeAnimationSequence != null)
            {
                _sizeAnimationSequence.Kill();
            }

            // A duration below float.Epsilon snaps straight to the target through SetSize.
            if (animationTime < float.Epsilon)
            {
                SetSize(to);
                return;
            }

            // The default float.MinValue, or any negative value, starts from the current x scale.
            if (from >= 0f)
            {
                sizePercent = from;
            } else
            {
                sizePercent = transform.localScale.x;
            }
            _sizeAnimationSequence = DOTween.Sequence();
            // Held paused while the deactivation callback is appended, then started by Play.
            _sizeAnimationSequence.Pause();
            _sizeAnimationSequence.Append(
                DOTween.To(
                        () => sizePercent,
                        value =>
                        {
                            sizePercent = value;
                            transform.localScale = Vector3.one * sizePercent;
                        },
                        to,
                        animationTime
                    )
                    .SetEase(easing)
            );
            // A zero target deactivates the object only after the tween finishes, so the shrink
            // stays visible.
            if (Math.Abs(to) < float.Epsilon)
            {
                var go = gameObject;
                _sizeAnimationSequence.AppendCallback(
                    () => { go.SetActive(false); }
                );
            }
            else if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            _sizeAnimationSequence.Play();
        }

        public void SetSize(float to)
        {
            transform.localScale = Vector3.one * to;
            if (Math.Abs(to) < float.Epsilon)
            {
                gameObject.SetActive(false);
            }
            else if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
    }
}
