/*
 * Sets CurrentSprite's sprite name to reflect a button's state, fed from two sources. One source
 * is the press, click and drag-out callbacks of a UIEventTrigger on the same object. The other,
 * when Button is assigned, is NBaseButton.OnStateChanged. Trigger press shows PressedSprite, and
 * click or drag-out shows NormalSprite. State changes map Normal and Hover to NormalSprite,
 * Pressed to PressedSprite and Disabled to DissabledSprite. OnEnable registers the handlers, with
 * Contains checks that keep them from being added twice, and OnDisable removes them.
 */
using UnityEngine;

namespace QUATELOR.Widgets.Buttons
{
    public class NButtonSpriteChanger : MonoBehaviour
    {
        public UIAtlas Atlas;

        public UISprite CurrentSprite;

        public NBaseButton Button;
        
        public string NormalSprite;

        public string PressedSprite;

        public string DissabledSprite;

        private UIEventTrigger _buttonEventTrigger;

        private EventDelegate _onPressDelegate;

        private EventDelegate _onClickDelegate;

        private EventDelegate _onDragOutDelegate;

        /// <summary>
        /// Each delegate is created once per instance, so the same object is found by Contains and
        /// Remove on every enable and disable.
        /// </summary>
        private void Awake()
        {
            _buttonEventTrigger = GetComponent<UIEventTrigger>();

            if (_onPressDelegate == null)
            {
                _onPressDelegate = new EventDelegate(OnPressHandler);
            }

            if (_onClickDelegate == null)
            {
                _onClickDelegate = new EventDelegate(OnClickHandler);
            }

            if (_onDragOutDelegate == null)
            {
                _onDragOutDelegate = new EventDelegate(OnDragOutHandler);
            }
        }

        private void OnEnable()
        {
            if (!_buttonEventTrigger.onPress.Contains(_onPressDelegate))
            {
                _buttonEventTrigger.onPress.Add(_onPressDelegate);
            }

            if (!_buttonEventTrigger.onClick.Contains(_onClickDelegate))
            {
                _buttonEventTrigger.onClick.Add(_onClickDelegate);
            }

            if (!_buttonEventTrigger.onDragOut.Contains(_onDragOutDelegate))
            {
                _buttonEventTrigger.onDragOut.Add(_onDragOutDelegate);
            }

            if (Button != null)
            {
                Button.OnStateChanged += OnButtonStateChanged;
                // Applies the button's current state right away, so a button that is already
                // disabled or pressed shows the matching sprite as soon as this component is
                // enabled.
                OnButtonStateChanged(Button.state);
            }
        }

        private void OnDisable()
        {
            if (_buttonEventTrigger.onPress.Contains(_onPressDelegate))
            {
                _buttonEventTrigger.onPress.Remove(_onPressDelegate);
            }

            if (_buttonEventTrigger.onClick.Contains(_onClickDelegate))
            {
                _buttonEventTrigger.onClick.Remove(_onClickDelegate);
            }

            if (_buttonEventTrigger.onDragOut.Contains(_onDragOutDelegate))
            {
                _buttonEventTrigger.onDragOut.Remove(_onDragOutDelegate);
            }

            if (Button != null)
            {
                Button.OnStateChanged -= OnButtonStateChanged;
            }
        }

        private void OnDragOutHandler()
        {
            OnReleaseHandler();
        }

        private void OnClickHandler()
        {
            OnReleaseHandler();
        }

        /// <summary>
        /// A press reaches both this handler and the Pressed state path, and both write
        /// PressedSprite, so their order does not matter.
        /// </summary>
        private void OnPressHandler()
        {
            if (CurrentSprite == null)
                return;

            CurrentSprite.spriteName = PressedSprite;
        }

        private void OnReleaseHandler()
        {
            if (CurrentSprite == null)
                return;

            CurrentSprite.spriteName = NormalSprite;
        }

        /// <summary>
        /// Runs from OnEnable and on every SetState of Button. Hover shares the normal sprite.
        /// </summary>
        private void OnButtonStateChanged(UIButtonColor.State state)
        {
            switch (state)
            {
                case UIButtonColor.State.Normal:
                case UIButtonColor.State.Hover:
                    CurrentSprite.spriteName = NormalSprite;
                    break;
                case UIButtonColor.State.Pressed:
                    CurrentSprite.spriteName = PressedSprite;
                    break;
                case UIButtonColor.State.Disabled:
                    CurrentSprite.spriteName = DissabledSprite;
                    break;
            }
        }

    }
}
