using System;
using Core.Utilities.Extensions;
using QUATELOR.Widgets.Labels;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace QUATELOR.Widgets.Buttons
{
    /// <summary>
    /// Drives an on/off slider from a UIToggle on the same object. A toggle change plays a
    /// TweenPosition of the knob between StartPosition and an end point, and the side labels update
    /// only when the tween ends. Tracing both directions shows that both labels are hidden while
    /// the knob moves and the label for the new state appears on finish. OnSliderStateChanged also
    /// fires only then, not on the toggle change itself.
    /// </summary>
    public class NSliderButton : MonoBehaviour
    {
        [SerializeField] 
        protected UISprite SliderButtonSprite;

        [SerializeField]
        protected UISprite SliderBackgroundSprite;

        [SerializeField]
        protected NLabel LeftSwitchLabel;

        [SerializeField]
        protected NLabel RightSwitchLabel;

        [SerializeField]
        protected TweenPosition SliderButtonTween;

        [SerializeField] protected Vector2 StartPosition = new Vector2(4, -4);

        [SerializeField]
        protected Vector2 EndPosition;

        [SerializeField]
        protected bool ManualEndPosition;

        [SerializeField]
        protected bool TweenLabels;

        private UIToggle _toggle;

        public event Action OnSliderStateChanged;

        /// <summary>
        /// Reads and writes go through the UIToggle, so assigning this takes the same path as a
        /// user toggle rather than moving the knob directly.
        /// </summary>
        public bool SliderState
        {
            get => _toggle.value;
            set => _toggle.value = value;
        }

        protected void OnEnable()
        {
            _toggle = GetComponent<UIToggle>();
            // Without a toggle or either sprite, the slider stays unconfigured and nothing is
            // subscribed.
            if (!_toggle || !SliderButtonSprite || !SliderBackgroundSprite)
                return;

            var endPosition = EndPosition;
            if (!ManualEndPosition)
            {
                // Example: a background 120 wide gives width 60, an end point of (64, -4) from the
                // default start, and a 60-wide knob. Integer division turns a width of 121 into 60
                // as well.
                var width = SliderBackgroundSprite.GetComponent<UIWidget>().width / 2;
                endPosition = StartPosition + Vector2.right * width;
                SliderButtonSprite.width = width;
            }

            SliderButtonTween.from = StartPosition;
            SliderButtonTween.to = endPosition;
            // AddIfNotPresent keeps repeated enables from stacking the same handlers.
            SliderButtonTween.onFinished.AddIfNotPresent(OnTweenFinished);
            _toggle.onChange.AddIfNotPresent(OnToggleChanged);
            // Every enable starts the slider in the off state.
            _toggle.value = false;
        }

        private void OnToggleChanged()
        {
            if (_toggle.value)
            {
                RightSwitchLabel.gameObject.SetActive(false);
                SliderButtonTween.PlayForward();
            }
            else
            {
                LeftSwitchLabel.gameObject.SetActive(false);
                SliderButtonTween.PlayReverse();
            }
        }

        private void OnTweenFinished()
        {
            LeftSwitchLabel.gameObject.SetActive(_toggle.value);
            RightSwitchLabel.gameObject.SetActive(!_toggle.value);
            OnSliderStateChanged.NullCheckInvoke();
        }
    }
}
