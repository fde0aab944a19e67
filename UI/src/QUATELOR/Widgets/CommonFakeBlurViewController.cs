/*
 * Keeps the backdrop's alpha moving toward a target: StartFade records the target and either jumps
 * there at once or sets a flag that Update polls each frame. When the target is reached, Finish
 * clears the flag and raises the show or hide event, chosen by whether the target is above zero.
 * Hide leaves the GameObject active at zero alpha.
 */
using System;
using UnityEngine;

namespace QUATELOR.Widgets
{
    /// <summary>
    /// The dimmed "blur" backdrop behind sub-windows: Show fades it in and Hide fades it out over the fade time (or at
    /// once), reporting the end of each fade.
    /// </summary>
    public class CommonFakeBlurViewController : MonoBehaviour
    {
        [SerializeField] private UIRect _backdrop;
        [SerializeField] private float _fadeTime = 0.2f;

        private float _targetAlpha;
        private bool _fading;

        public event Action OnShowAnimationFinished;
        public event Action OnHideAnimationFinished;

        /// <summary>
        /// Falls back to a UIRect on this GameObject and caches it in the serialized field.
        /// </summary>
        private UIRect Backdrop => _backdrop != null ? _backdrop : (_backdrop = GetComponent<UIRect>());

        public void Show(bool instant = false)
        {
            gameObject.SetActive(true);
            StartFade(1f, instant);
        }

        public void Hide(bool instant = false)
        {
            StartFade(0f, instant);
        }

        /// <summary>
        /// Colours the backdrop widget; its alpha stays under the fade's control.
        /// </summary>
        public void SetBackgroundTint(Color tint)
        {
            var widget = Backdrop as UIWidget;
            if (widget != null)
            {
                widget.color = new Color(tint.r, tint.g, tint.b, widget.color.a);
            }
        }

        private void StartFade(float targetAlpha, bool instant)
        {
            // Calling Hide during a show fade just retargets the running fade, so the show event
            // never fires for it.
            _targetAlpha = targetAlpha;
            // A non-positive fade time takes this path, which keeps Update from dividing by zero.
            if (instant || _fadeTime <= 0f || Backdrop == null)
            {
                if (Backdrop != null)
                {
                    Backdrop.alpha = targetAlpha;
                }

                Finish();
                return;
            }

            _fading = true;
        }

        private void Update()
        {
            if (!_fading)
            {
                return;
            }

            // Rate is 1/_fadeTime per second: with 0.2 s, a fade from 0.5 to 1 takes 0.1 s.
            Backdrop.alpha = Mathf.MoveTowards(Backdrop.alpha, _targetAlpha, Time.deltaTime / _fadeTime);
            if (Mathf.Approximately(Backdrop.alpha, _targetAlpha))
            {
                Finish();
            }
        }

        private void Finish()
        {
            _fading = false;
            if (_targetAlpha > 0f)
            {
                OnShowAnimationFinished?.Invoke();
            }
            else
            {
                OnHideAnimationFinished?.Invoke();
            }
        }
    }
}
