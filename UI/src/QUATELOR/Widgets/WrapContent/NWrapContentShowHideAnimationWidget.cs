/*
 * Fades the direct children of this object in or out one after another, ordered along the layout
 * axis of the sibling NWrapContent. Init must run first to record the children and their
 * AlphaAnimationWidget components. Show and Hide then sort the children, start each active child's
 * fade with a growing time offset, and keep the completion callback. Every widget reports back
 * through OnAnimationWidgetFinished, which fires the callback only once no widget is still
 * playing. FinishAnimation ends all widgets early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace QUATELOR.Widgets.WrapContent
{
    public class NWrapContentShowHideAnimationWidget : MonoBehaviour
    {
        private readonly List<Transform> _transforms = new List<Transform>();
        private readonly Dictionary<Transform, AlphaAnimationWidget> _animationWidgetsByTransforms = new Dictionary<Transform, AlphaAnimationWidget>();
        
        private NWrapContent _wrapContent;
        public float AlphaAnimationTime = 0.6f;
        public float ShowAnimationTotalTime = 0.45f;
        public float HideAnimationTotalTime = 0.25f;
        public float AnimationDeltaTimeProportion = 0.1f;

        public bool IsPlaying { get; private set; }
        
        /// <summary>
        /// Looked up on first access and cached after that.
        /// </summary>
        private NWrapContent WrapContent => _wrapContent ?? (_wrapContent = GetComponent<NWrapContent>());
        
        public void Init()
        {
            _transforms.Clear();
            _animationWidgetsByTransforms.Clear();
            
            var thisTransform = transform;
            // Enumerating a Transform yields only its direct children. The clears above keep a
            // repeated Init from adding duplicate dictionary keys.
            foreach (Transform eachTransform in thisTransform)
            {
                _animationWidgetsByTransforms.Add(eachTransform, eachTransform.GetComponent<AlphaAnimationWidget>());
                
                _transforms.Add(eachTransform);
            }
        }

        /// <summary>
        /// Only stores the timings for later Show and Hide calls; it starts nothing.
        /// </summary>
        public void Setup(float alphaAnimationTime, float showTotalTime, float hideTotalTime, float deltaTimeProportion)
        {
            AlphaAnimationTime = alphaAnimationTime;
            ShowAnimationTotalTime = showTotalTime;
            HideAnimationTotalTime = hideTotalTime;
            AnimationDeltaTimeProportion = deltaTimeProportion;
        }
        
        [ContextMenu("SHOW")]
        public void Show(Action onComplete = null)
        {
            Setup(true, AlphaAnimationTime, ShowAnimationTotalTime, AnimationDeltaTimeProportion, onComplete);
        }
        
        [ContextMenu("HIDE")]
        public void Hide(Action onComplete = null)
        {
            Setup(false, AlphaAnimationTime, HideAnimationTotalTime, AnimationDeltaTimeProportion, onComplete);
        }

        private void Setup(bool isShown, float alphaAnimationTime, float totalAnimationTime, float deltaTimeProportion, Action onComplete = null) 
        {
            IsPlaying = true;
            if (WrapContent.IsHorizontal)
            {
                // Horizontal layouts animate left to right, by ascending x.
                _transforms.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
            }
            else
            {
                // Vertical layouts animate top to bottom, by descending y.
                _transforms.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
            }

            float currentSourceTime = 0;
            // Each active child gets an equal slot of the total time. With no active child,
            // nothing starts, so completion fires at once.
            int activeCount = _transforms.Count(q => q.gameObject.activeSelf);
            if (activeCount == 0)
            {
                IsPlaying = false;
                onComplete.NullCheckInvoke();
                return;
            }
            // Example: 0.45 total time over 3 active children gives a 0.15 slot each. With
            // proportion 0.1, each offset grows by 0.135, giving 0, 0.135 and 0.27, while each
            // fade itself lasts alphaAnimationTime.
            float totalSourceTime = totalAnimationTime / activeCount;
            foreach (Transform eachTransform in _transforms)
            {
                if (!eachTransform.gameObject.activeSelf)
                {
                    continue;
                }

                AlphaAnimationWidget animationWidget = _animationWidgetsByTransforms[eachTransform];
                
                animationWidget.Setup(alphaAnimationTime, Ease.Linear, OnAnimationWidgetFinished, null);
                animationWidget.AnimateTo(isShown ? 1 : 0, currentSourceTime);
                
                currentSourceTime += totalSourceTime * (1 - deltaTimeProportion);
            }
            // A new Show or Hide replaces any callback still pending from an earlier call.
            _onComplete = onComplete;
        }

        private void OnAnimationWidgetFinished()
        {
            // Checks every recorded widget, including those on inactive children.
            if (_animationWidgetsByTransforms.Select(keyValuePair => keyValuePair.Value).Any(animationWidget => animationWidget.IsPlaying))
            {
                return;
            }

            IsPlaying = false;
            _onComplete.NullCheckInvoke();
        }
        
        private Action _onComplete;

        /// <summary>
        /// Does nothing when no animation is running. This method clears IsPlaying but does not
        /// itself invoke the stored callback.
        /// </summary>
        public void FinishAnimation(bool fastForwardToLastFrame)
        {
            if (!IsPlaying)
            {
                return;
            }
            
            foreach (KeyValuePair<Transform,AlphaAnimationWidget> keyValuePair in _animationWidgetsByTransforms)
            {
                var animationWidget = keyValuePair.Value;
                animationWidget.FinishAnimation(fastForwardToLastFrame);
            }
            
            IsPlaying = false;
        }
    }
}
