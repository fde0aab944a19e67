/*
 * Button that shows the shipyard substate. SetState switches its label text by locale index and
 * animates a 0-to-1 progress. That progress widens the background, turns the arrow and slides the
 * button between two anchors. The substate's integer value serves as both the locale index and the
 * animation target. Clicks are forwarded through the Clicked event.
 */
using System;
using DG.Tweening;
using QUATELOR.Common.NAnimation.Animated;
using UnityEngine;
using UnityEngine.Serialization;

namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class ShipyardSubstateButton : MonoBehaviour
    {
        public event Action Clicked = () => { };
        
        [SerializeField]
        private AnimatedLocaleIdSwitch _labelLocale;

        [SerializeField]
        private UISprite _backgroundSprite;

        [SerializeField]
        private Transform _arrowMark;
        
        [SerializeField]
        private Transform _foldedAnchor;

        [SerializeField]
        private Transform _unfoldedAnchor;

        [SerializeField]
        private float _animationTime;

        [SerializeField]
        private Ease _animationEase;

        [SerializeField]
        private float _baseBackgroundWidth;
        
        
        private Tweener _tweener;
        private float _animationProgress;
        private int _unfoldedWidth;


        private void Awake()
        {
            // The unfolded width is the full screen width converted to UI units through the root's
            // pixel size adjustment; it is set in Awake only and is not updated when the screen
            // size changes.
            _unfoldedWidth = Mathf.RoundToInt((UIRoot.GetPixelSizeAdjustment(gameObject)) * Screen.width);
        }

        
        public void SetState(States.ShipyardSubstate substate, bool instant)
        {
            _labelLocale.CurrentLocaleIndex = (int)substate;
            
            // Mathf.Lerp and Vector3.Lerp clamp to 0..1, so substate values above 1 look the same
            // as 1.
            AnimateTransition((int)substate, instant);
        }


        private void OnClick()
        {
            Clicked();
        }
        
        
        private void AnimateTransition(float target, bool instant)
        {
            // Any running tween is stopped where it is, so an instant change is not overwritten
            // and a new tween starts from the current progress.
            if (_tweener != null)
                _tweener.Kill(false);

            if (instant)
            {
                AnimationHandler(target);
                return;
            }
            
            _tweener = DOTween
                .To(() => _animationProgress, AnimationHandler, target, _animationTime)
                .SetEase(_animationEase)
                .SetAutoKill();
        }


        private void AnimationHandler(float value)
        {
            _animationProgress = value;

            // Example: base width 200, unfolded width 1000 and progress 0.5 give a width of 600
            // and an arrow rotation of 90 degrees.
            var tabWidth = Mathf.RoundToInt(Mathf.Lerp(_baseBackgroundWidth, _unfoldedWidth, _animationProgress));
            var arrowRotation = Mathf.Lerp(0, 180, _animationProgress);
            // Anchor positions are read on every step in the parent's space, so anchors that move
            // during the animation are followed.
            var startPos = transform.parent.InverseTransformPoint(_foldedAnchor.position);
            var endPos = transform.parent.InverseTransformPoint(_unfoldedAnchor.position);
            var targetPos = Vector3.Lerp(startPos, endPos, _animationProgress);
            
            _backgroundSprite.width = tabWidth;
            _arrowMark.localRotation = Quaternion.Euler(0, 0, arrowRotation);
            transform.localPosition = targetPos;
        }
    }
}
