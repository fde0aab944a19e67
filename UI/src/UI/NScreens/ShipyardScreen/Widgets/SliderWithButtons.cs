/*
 * Plus and minus buttons that step a slider wrapper by one and publish which button was used, true
 * for plus. With overlimit allowed, the plus button reacts to press events instead of clicks.
 * Pressing at the normal maximum raises the slider's limit by one, and releasing steps the value
 * and publishes.
 */
using QUATELOR.Widgets.Sliders;
using UnityEngine;

namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class SliderWithButtons : MonoBehaviour
    {
        public EventTrigger<bool> OnButtonPressed = new EventTrigger<bool>();
        
        [SerializeField]
        private NSliderWrapper _slider;

        [SerializeField]
        private GameObject _plusButton;

        [SerializeField]
        private bool _allowOverlimit;
        

        public void PlusClick()
        {
            // In overlimit mode the plus button is handled by OnPlusButtonPress, so the click does
            // nothing here and the value is not stepped twice.
            if (_allowOverlimit)
            {
                return;
            }
            
            if (_slider != null)
            {
                _slider.CurrentValue++;
            }

            OnButtonPressed.Publish(true);
        }

        
        public void MinusClick()
        {
            if (_slider != null)
                _slider.CurrentValue--;
            
            OnButtonPressed.Publish(false);
        }


        private void OnPlusButtonPress(GameObject source, bool state)
        {
            if (!_allowOverlimit)
            {
                return;
            }
            
            if (state)
            {
                // Example: MaxLimit 10, MaxValue 15 and value 10: the press raises the limit to
                // 11, and the release below then moves the value to 11.
                var isSliderOverMax = _slider.CurrentValue == _slider.MaxLimit;
                var hasMoreOverlimit = _slider.CurrentValue < _slider.MaxValue;
                if (isSliderOverMax && hasMoreOverlimit)
                {
                    _slider.SetUnlimited(_slider.MaxLimit + 1);
                }
            }
            else
            {
                if (_slider != null)
                {
                    _slider.CurrentValue++;
                }

                OnButtonPressed.Publish(true);
            }
        }
        

        private void Start()
        {
            if (!_allowOverlimit || _plusButton == null)
            {
                return;
            }
            
            // The press listener is attached only when overlimit is on and a plus button is set.
            UIEventListener.Get(_plusButton).onPress = OnPlusButtonPress;
        }
    }
}
