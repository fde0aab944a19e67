/*
 * Extends UIButton with a secondary click list, an optional delayed click that locks input while
 * it waits, a press-scale effect on a child transform, and per-state colours and label effects for
 * extra widgets. SetState is the hub: it forwards each new state to OnStateChanged listeners,
 * applies the pressed scale on Pressed, and restyles every AdditionalWidget. OnClick and OnDragOut
 * undo the scale, and _pressed keeps press and release paired so repeated Pressed states scale
 * only once. The delayed click sets UICamera.InputAnimationLocked and clears it either when its
 * coroutine ends or in OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace QUATELOR.Widgets.Buttons
{
    public class NBaseButton : UIButton
    {
        /// <summary>
        /// A widget restyled along with the button. Each of the four states has a colour and a
        /// gradient flag, plus an effect style and effect colour applied only when its ApplyEffect
        /// flag is on. Gradient and effect values are used only when the Reference carries a
        /// UILabel.
        /// </summary>
        [Serializable]
        public class AdditionalWidget
        {
            [SerializeField]
            public UIWidget Reference;

            [SerializeField]
            public bool UseMainSpriteColors;

            [SerializeField]
            public Color32 Normal;

            [SerializeField]
            public bool NormalApplyGradient;

            [SerializeField]
            public bool ApplyEffectNormal;

            [SerializeField]
            public UILabel.Effect NormalEffect;

            [SerializeField]
            public Color32 EffectColorNormal;

            [SerializeField]
            public Color32 Hover;

            [SerializeField]
            public bool HoverApplyGradient;

            [SerializeField]
            public bool ApplyEffectHover;

            [SerializeField]
            public UILabel.Effect HoverEffect;

            [SerializeField]
            public Color32 EffectColorHover;

            [SerializeField]
            public Color32 Down;

            [SerializeField]
            public bool DownApplyGradient;

            [SerializeField]
            public bool ApplyEffectDown;

            [SerializeField]
            public UILabel.Effect DownEffect;

            [SerializeField]
            public Color32 EffectColorDown;

            [SerializeField]
            public Color32 Disabled;

            [SerializeField]
            public bool DisabledApplyGradient;

            [SerializeField]
            public bool ApplyEffectDisabled;

            [SerializeField]
            public UILabel.Effect DisabledEffect;

            [SerializeField]
            public Color32 EffectColorDisabled;
        }

        /// <summary>
        /// Seconds to wait after a click before OnPostponedClick fires; it matters only while that
        /// event has subscribers.
        /// </summary>
        public float PostponeClickTime;

        public bool ApplyLabelEffects;

        [Header("Scale Content On Interaction")][SerializeField] 
        public Transform ScalableContent;

        /// <summary>
        /// An absolute localScale written to ScalableContent on press, not a multiplier of the
        /// resting scale.
        /// </summary>
        [SerializeField]
        public Vector3 PressedScale = Vector3.one;

        /// <summary>
        /// Duration of the tween back to the resting scale; if its magnitude is below 0.001 the
        /// scale snaps back instead. Press always snaps, whatever this value is.
        /// </summary>
        [SerializeField] 
        public float ScaleTime;

        [SerializeField]
        public List<AdditionalWidget> AdditionalWidgets;

        [SerializeField]
        public QUATELORNotificationCounter NotificationCounter;

        /// <summary>
        /// Run in OnClick after the base click, but only when no button is current, this one is
        /// enabled and the touch ID is neither -2 nor -3.
        /// </summary>
        public List<EventDelegate> SecondaryOnClick = new List<EventDelegate>();

        /// <summary>
        /// The running release tween, killed before a new press or release and on destroy, so that
        /// two tweens never drive the scale at once.
        /// </summary>
        public Tween _scalableContentTween;

        /// <summary>
        /// The content's resting scale, captured once in Start; release always returns to this
        /// value.
        /// </summary>
        private Vector3 _cachedScale;

        /// <summary>
        /// True between press and release handling; it blocks a second press scale and a release
        /// without a prior press.
        /// </summary>
        private bool _pressed;

        /// <summary>
        /// True while a postponed release holds the input lock.
        /// </summary>
        private bool _postponedReleasePending;

        public event Action OnPostponedClick;

        public event Action<State> OnStateChanged;

        public event Action OnDraggedOut;

        /// <summary>
        /// Runs once, so a resting scale changed later at runtime is not picked up by release.
        /// </summary>
        private void Start()
        {
            if (!ScalableContent)
            {
                return;
            }

            _cachedScale = ScalableContent.transform.localScale;
        }

        protected override void OnClick()
        {
            base.OnClick();

            if (current == null && isEnabled && UICamera.currentTouchID != -2 && UICamera.currentTouchID != -3)
            {
                // Makes this button current while SecondaryOnClick runs, so handlers can read
                // UIButton.current, and then clears it.
                current = this;
                EventDelegate.Execute(SecondaryOnClick);
                current = null;
            }

            // Input stays locked until the delay elapses; disabling the object mid-wait releases
            // the lock in OnDisable because the coroutine stops.
            if (OnPostponedClick != null && gameObject.activeInHierarchy)
            {
                _postponedReleasePending = true;
                UICamera.InputAnimationLocked = true;
                // Each qualifying click starts its own coroutine, so two clicks within the delay
                // invoke OnPostponedClick twice.
                StartCoroutine(PostponedRelease());
            }

            // Runs after all click handlers, so they still see the pressed scale.
            OnReleaseHandler();
        }

        /// <summary>
        /// Clears the pending flag and the input lock before invoking listeners, so
        /// OnPostponedClick handlers run with input unlocked. The wait uses WaitForSeconds, which
        /// counts scaled time.
        /// </summary>
        private IEnumerator PostponedRelease()
        {
            yield return new WaitForSeconds(PostponeClickTime);
            _postponedReleasePending = false;
            UICamera.InputAnimationLocked = false;
            OnPostponedClick.NullCheckInvoke();
        }

        /// <summary>
        /// Example: a Pressed state runs the base styling, notifies OnStateChanged, sets
        /// ScalableContent to PressedScale, and gives each additional widget its Down colour.
        /// Entries with a null Reference are skipped.
        /// </summary>
        public override void SetState(State state, bool immediate)
        {
            base.SetState(state, immediate);
            OnStateChanged.NullCheckInvoke(state);

            if (state == State.Pressed)
            {
                OnPressHandler();
            }

            foreach (var additionalWidget in AdditionalWidgets)
            {
                if (additionalWidget.Reference == null)
                    continue;

                // A UILabel on the reference selects the richer branch, which also sets the
                // gradient and, when the state's flag is on, the effect style and colour. With
                // that flag off, the label keeps whatever effect it had before; a plain widget
                // gets only a colour.
                var label = additionalWidget.Reference.GetComponent<UILabel>();
                var isBaseLabel = label == null;
                if (isBaseLabel)
                {
                    switch (state)
                    {
                        case State.Normal:
                            additionalWidget.Reference.color = additionalWidget.Normal;
                            break;

                        case State.Hover:
                            additionalWidget.Reference.color = additionalWidget.Hover;
                            break;

                        case State.Pressed:
                            additionalWidget.Reference.color = additionalWidget.Down;
                            break;

                        case State.Disabled:
                            additionalWidget.Reference.color = additionalWidget.Disabled;
                            break;
                    }
                }
                else
                {
                    switch (state)
                    {
                        case State.Normal:
                            additionalWidget.Reference.color = additionalWidget.Normal;
                            label.applyGradient = additionalWidget.NormalApplyGradient;
                            if (additionalWidget.ApplyEffectNormal)
                            {
                                label.effectStyle = additionalWidget.NormalEffect;
                                label.effectColor = additionalWidget.EffectColorNormal;
                            }
                            break;

                        case State.Hover:
                            additionalWidget.Reference.color = additionalWidget.Hover;
                            label.applyGradient = additionalWidget.HoverApplyGradient;
                            if (additionalWidget.ApplyEffectHover)
                            {
                                label.effectStyle = additionalWidget.HoverEffect;
                                label.effectColor = additionalWidget.EffectColorHover;
                            }
                            break;

                        case State.Pressed:
                            additionalWidget.Reference.color = additionalWidget.Down;
                            label.applyGradient = additionalWidget.DownApplyGradient;
                            if (additionalWidget.ApplyEffectDown)
                            {
                                label.effectStyle = additionalWidget.DownEffect;
                                label.effectColor = additionalWidget.EffectColorDown;
                            }
                            break;

                        case State.Disabled:
                            additionalWidget.Reference.color = additionalWidget.Disabled;
                            label.applyGradient = additionalWidget.DisabledApplyGradient;
                            if (additionalWidget.ApplyEffectDisabled)
                            {
                                label.effectStyle = additionalWidget.DisabledEffect;
                                label.effectColor = additionalWidget.EffectColorDisabled;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Dragging out snaps the scale back immediately rather than tweening, then notifies
        /// OnDraggedOut listeners.
        /// </summary>
        protected override void OnDragOut()
        {
            base.OnDragOut();
            OnReleaseHandler(true);
            OnDraggedOut.NullCheckInvoke();
        }

        private void OnPressHandler()
        {
            if (!ScalableContent || _pressed)
            {
                return;
            }

            _pressed = true;

            // Stops a release tween still in flight so it cannot overwrite the pressed scale on
            // later frames.
            _scalableContentTween?.Kill();

            ScalableContent.transform.localScale = PressedScale;
        }

        /// <summary>
        /// Example: with ScaleTime 0.2, the content eases back to _cachedScale over 0.2 s using
        /// OutExpo. With ScaleTime 0, or when immediately is true, the scale is set at once.
        /// </summary>
        private void OnReleaseHandler(bool immediately = false)
        {
            if (!ScalableContent || !_pressed)
            {
                return;
            }

            _pressed = false;
            if (immediately || Math.Abs(ScaleTime) < 0.001f)
            {
                ScalableContent.transform.localScale = _cachedScale;
            }
            else
            {
                _scalableContentTween?.Kill();
                _scalableContentTween = ScalableContent.transform.DOScale(_cachedScale, ScaleTime)
                    .SetEase(Ease.OutExpo)
                    .SetAutoKill();
            }
        }

        protected void OnDestroy()
        {
            // Stops the tween so it does not keep animating a transform that is being destroyed.
            _scalableContentTween?.Kill();
        }

        /// <summary>
        /// Releases the input lock if a postponed release was pending when the object was disabled.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();

            if (_postponedReleasePending)
            {
                _postponedReleasePending = false;
                UICamera.InputAnimationLocked = false;
            }
        }
    }
}
