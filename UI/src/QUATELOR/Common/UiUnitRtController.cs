/*
 * Animates the ship render card in a fleet view when a ship is shown, swapped or hidden, driving
 * the card's ScaleValue and AnimatedValue and the net widget's size. Every tween is tagged with
 * this component and every coroutine runs on it, so KillAnimation at the start of Show and Hide
 * stops any running animation first. Show on an inactive object stores the request, and Update
 * replays it once the object is active. _isCurrentlyInUse decides between a plain first appearance
 * and a swap that hides the old card before showing the new one. OnDisable resets all of this
 * state.
 */
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UI.NScreens.NFleetConstructionScreen.Views;
using UI.NWidgets.ShipRenderedCard;
using UnityEngine;

namespace QUATELOR.Common {
    public class UiUnitRtController : MonoBehaviour {
        /// <summary>
        /// Limits the scale offset to the range −0.75 to 0.75.
        /// </summary>
        private const float ScaleDiffMax = 0.75f;
        
        [SerializeField] private float _hideTime = 0.18f;
        [SerializeField] private Ease _hideEase = Ease.InQuad;
        [SerializeField] private Ease _hideCutoffEase = Ease.Linear;
                         
        [SerializeField] private float _showTime = 0.22f;
        [SerializeField] private Ease _showEase = Ease.OutQuad;
        [SerializeField] private Ease _showCutoffEase = Ease.Linear;
        
        [SerializeField] private float _animationTime = 0.9f;
        /// <summary>
        /// Share of the swap tween spent on the show phase; the rest is the hide phase, so 0.6
        /// leaves 0.4 for hiding.
        /// </summary>
        [SerializeField] [Range(0.0f, 1.0f)] private float _showAnimationRelativeLength = 0.6f;
        
        [SerializeField] private NFleetShipView _shipView = null;
        [SerializeField] private NetRenderWidget _netRender = null;
        [SerializeField] private Ease _ease;
        [SerializeField] private ShipRenderedCardProvider _renderedCardProvider = new ShipRenderedCardProvider();
        
        /// <summary>
        /// Holds only the latest Show request made while inactive; a newer one replaces it.
        /// </summary>
        private CachedCall _cachedCall = null;
        private bool _isCurrentlyInUse = false;
        
        private class CachedCall {
            public string ShipId;
            public bool FromRight;
            public bool ToAnimate;
            public UIBasicSprite.Flip TextureFlip;

            public CachedCall(string shipId, bool fromRight, bool toAnimate, UIBasicSprite.Flip textureFlip) {
                ShipId = shipId;
                FromRight = fromRight;
                ToAnimate = toAnimate;
                TextureFlip = textureFlip;
            }
        }

        public void Show(string shipId, bool fromRight, bool toAnimate = false, UIBasicSprite.Flip textureFlip = UIBasicSprite.Flip.Nothing) {
            KillAnimation();

            if (gameObject.activeInHierarchy) {
                StartCoroutine(ShowCoroutine(shipId, fromRight, toAnimate, textureFlip));
            } else {
                _cachedCall = new CachedCall(shipId, fromRight, toAnimate, textureFlip);
            }
        }

        /// <summary>
        /// Setup runs before the one-frame wait so that RelativeSizeDiff is ready for the swap
        /// branch.
        /// </summary>
        private IEnumerator ShowCoroutine(string shipId, bool fromRight, bool toAnimate = false, UIBasicSprite.Flip textureFlip = UIBasicSprite.Flip.Nothing) {
            _renderedCardProvider.Setup(shipId);
            var sizeDiff = _renderedCardProvider.RelativeSizeDiff;
            
            yield return 0;

            if (!_isCurrentlyInUse) {
                _isCurrentlyInUse = true;
                
                _shipView.ShowNext(shipId, fromRight, toAnimate, textureFlip);
                // Steps the nested enumerator by hand, yielding one frame per step, so the first
                // appearance finishes within this coroutine.
                var show = Show(1f);
                while (show.MoveNext()) {
                    yield return 0;
                }
            } else {
                // Swap path: one 0-to-1 tween over _animationTime hides the current card first and
                // then shows the next one.
                var animationValue = 0f;
                var hideAnimationRelativeLength = 1f - _showAnimationRelativeLength;
                var startingScale = 0f;
                // Hide-phase target scale: sizeDiff 1.5 gives −0.5, sizeDiff 3 gives −2 clamped to
                // −0.75, and sizeDiff 1 gives 0.
                var destinationScale = Mathf.Abs(sizeDiff - 1f) < float.Epsilon 
                    ? 0f 
                    : Mathf.Clamp(1f - sizeDiff, -ScaleDiffMax, ScaleDiffMax);
                
                var startingNetSize = _netRender.CurrentSize;
                // Symmetric size change: sizeDiff 2 gives 1 and sizeDiff 0.5 gives 1 − 2 = −1.
                var destinationNetSizeDiff = sizeDiff > 1f ? (sizeDiff - 1f) : (1f - 1f / sizeDiff);
                var destinationNetSize = _netRender.CalculateDestinationSize(destinationNetSizeDiff);
                var cachedIsShowing = false;
                
                var tween = DOTween.To(() => animationValue, value => {
                    animationValue = value;
                    // For example, with a hide length of 0.4, values above 0.4 belong to the show
                    // phase.
                    var isShowing = value > hideAnimationRelativeLength;

                    var easedValue = EaseManager.Evaluate(_ease, null, value, 1f, 0f, 0f);
                    var netSizeValue = Mathf.Lerp(startingNetSize, destinationNetSize, easedValue);
                    _netRender.SetSize(netSizeValue);

                    // Remaps the eased value to 0–1 within each phase. With a hide length of 0.4,
                    // an eased value of 0.2 gives 0.5 of the hide phase, and 0.7 gives 0.5 of the
                    // show phase.
                    var scaleAnimationValue = isShowing
                        ? (easedValue - hideAnimationRelativeLength) / _showAnimationRelativeLength
                        : (easedValue / hideAnimationRelativeLength);
                    
                    var scaleValue = Mathf.Lerp(startingScale, destinationScale, scaleAnimationValue);
                    _shipView.CurrentShipRenderedCard.ScaleValue = scaleValue;
                    
                    var cutOffValue = isShowing
                        ? EaseManager.Evaluate(_showCutoffEase, null, value - hideAnimationRelativeLength, _showAnimationRelativeLength, 0f, 0f)
                        : EaseManager.Evaluate(_hideCutoffEase, null, value, hideAnimationRelativeLength, 0f, 0f);
                    // AnimatedValue runs from 0.5 to 0 while hiding and from 1 to 0.5 while
                    // showing.
                    var animatedValue = Mathf.Lerp(
                        isShowing ? 1f : .5f,
                        isShowing ?  .5f : 0,
                        cutOffValue
                    );
                    _shipView.CurrentShipRenderedCard.AnimatedValue = animatedValue;
                    
                    // cachedIsShowing starts false, so this fires when the tween first enters the
                    // show phase. The scale then runs from the clamped sizeDiff − 1 back to 0, and
                    // ShowNext switches to the new card at that moment.
                    if (isShowing != cachedIsShowing) {
                        cachedIsShowing = isShowing;
                        startingScale = Mathf.Abs(sizeDiff - 1f) < float.Epsilon
                            ? 0f
                            : Mathf.Clamp(sizeDiff - 1f, -ScaleDiffMax, ScaleDiffMax);
                        destinationScale = 0f;
                        _shipView.ShowNext(shipId, fromRight, toAnimate, textureFlip);
                    }
                }, 1f, _animationTime).SetId(this);
                
                // Waits until the tween finishes or KillAnimation kills it.
                while (tween.IsPlaying()) {
                    yield return 0;
                }
            }
        }

        public void Hide() {
            KillAnimation();
            StartCoroutine(Hide(1f, true));
        }

        /// <summary>
        /// Clearing the flag before the wait makes the next Show use the plain path. With sizeDiff
        /// 1 the scale stays at 0 while AnimatedValue falls from 0.5 to 0, and only then is the
        /// view cleared.
        /// </summary>
        private IEnumerator Hide(float sizeDiff, bool clearRenderer) {
            _isCurrentlyInUse = false;
            
            yield return 0;

            var startingScale = 0f;
            var destinationScale = Mathf.Abs(sizeDiff - 1f) < float.Epsilon ? 0f : Mathf.Clamp(1f - sizeDiff, -ScaleDiffMax, ScaleDiffMax);

            var tween = StartTween(startingScale, destinationScale, .5f, 0f, _hideTime, _hideEase, _hideCutoffEase);
            
            while (tween.IsPlaying()) {
                yield return 0;
            }

            if (clearRenderer) {
                _shipView.Clear();
            }
        }

        /// <summary>
        /// Mirror of Hide: the scale eases from the clamped sizeDiff − 1 to 0 while AnimatedValue
        /// rises from 0.5 to 1.
        /// </summary>
        private IEnumerator Show(float sizeDiff) {
            yield return 0;
            
            var startingScale = Mathf.Abs(sizeDiff - 1f) < float.Epsilon ? 0f : Mathf.Clamp(sizeDiff - 1f, -ScaleDiffMax, ScaleDiffMax);
            var destinationScale = 0f;

            var tween = StartTween(startingScale, destinationScale, 1f, .5f, _showTime, _showEase, _showCutoffEase);
            
            while (tween.IsPlaying()) {
                yield return 0;
            }
        }

        /// <summary>
        /// Tweens a local value from 0 to 1 over time. ease shapes the scale curve and cutoffEase
        /// shapes the AnimatedValue curve. The id set here is what KillAnimation uses to stop it.
        /// </summary>
        private Tween StartTween(float startingScale, 
                               float destinationScale, 
                               float startingAnimatedValue, 
                               float destinationAnimatedValue,
                               float time,
                               Ease ease,
                               Ease cutoffEase)
        {
            var animationValue = 0f;
            var tween = DOTween.To(() => animationValue, value => {
                animationValue = value;

                var easedValue = EaseManager.Evaluate(ease, null, value, 1f, 0f, 0f);
                var scaleValue = Mathf.Lerp(startingScale, destinationScale, easedValue);
                _shipView.CurrentShipRenderedCard.ScaleValue = scaleValue;
                
                var cutOffValue = EaseManager.Evaluate(cutoffEase, null, value, 1f, 0f, 0f);
                var animatedValue = Mathf.Lerp(startingAnimatedValue, destinationAnimatedValue, cutOffValue);
                _shipView.CurrentShipRenderedCard.AnimatedValue = animatedValue;
            }, 1f, time).SetId(this);
            return tween;
        }

        private void KillAnimation() {
            DOTween.Kill(this);
            StopAllCoroutines();
        }

        /// <summary>
        /// Update runs only while the object is active and enabled, so a cached request is replayed
        /// on the first active frame; the cache is cleared after Show runs.
        /// </summary>
        private void Update() {
            if (_cachedCall == null) {
                return;
            }
            
            Show(_cachedCall.ShipId, _cachedCall.FromRight, _cachedCall.ToAnimate, _cachedCall.TextureFlip);
            _cachedCall = null;
        }

        private void OnEnable() {
            _shipView.Clear();
        }

        /// <summary>
        /// Resets the use flag, the pending request, all animations, the card and the net size, so
        /// the next Show starts from a clean state.
        /// </summary>
        private void OnDisable() {
            _isCurrentlyInUse = false;
            _cachedCall = null;
            KillAnimation();
            _shipView.Clear(true);
            _netRender.ResetSize();
        }
    }
}
