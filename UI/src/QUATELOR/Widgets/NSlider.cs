/*
 * Slider that can snap to a fixed number of steps and raises change, drag-start and drag-finish
 * events. Presses on the background jump the value to the pointer; presses on the thumb record the
 * grab offset. Both are ignored under the controller scheme. ValueChanged is hooked to onChange
 * while enabled and reports values only once they sit on a step. ChangeValue adjusts the value by
 * at least one step and clamps it to 0 to 1.
 */
using System;
using Core.Utilities.Extensions;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace QUATELOR.Widgets
{
    public class NSlider : UISlider
    {
        /// <summary>
        /// Zero or less disables stepping.
        /// </summary>
        public int Steps;
        
        public event Action<float> OnValueChanged;
        public event Action<float> OnValueDragStarting;
        public event Action<float> OnValueDragFinished;

        /// <summary>
        /// Adds change to the value and clamps the result to the 0 to 1 range.
        /// </summary>
        public virtual void ChangeValue(float change)
        {
            if (Steps > 0)
            {
                float step = 1f / Steps;
                // A change smaller than one step is raised to a full step in the same direction.
                // For example, with Steps 4 the step is 0.25, so 0.1 becomes 0.25.
                if (Mathf.Abs(change) < step)
                {
                    change = Mathf.Sign(change) * step;
                }
            }

            float newValue = value + change;
            newValue = Mathf.Clamp01(newValue);
            value = newValue;
        }
        
        /// <summary>
        /// OnValueDragStarting reports the value from before the jump; the value then moves to the
        /// pointer on both press and release.
        /// </summary>
        protected override void OnPressBackground(GameObject go, bool isPressed)
        {
            if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
            {
                return;
            }
            
            if (isPressed)
            {
                OnValueDragStarting.SafeInvoke(value);
            }
            
            mCam = UICamera.currentCamera;
            // The release sets the value again before the finish events, so they report the final
            // pointer position.
            value = ScreenToValue(UICamera.lastEventPosition);

            if (!isPressed)
            {
                if (onDragFinished != null)
                {
                    onDragFinished();
                }

                OnValueDragFinished.SafeInvoke(value);
            }
        }

        /// <summary>
        /// Pressing records the offset between the value and the pointer, so dragging keeps the
        /// grab point on the thumb; it is zero without a foreground.
        /// </summary>
        protected override void OnPressForeground(GameObject go, bool isPressed)
        {
            if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
            {
                return;
            }
            
            mCam = UICamera.currentCamera;

            if (isPressed) 
            {
                mOffset = (mFG == null) ? 0 : value - ScreenToValue(UICamera.lastEventPosition);
                
                OnValueDragStarting.SafeInvoke(value);
            }
            else
            {
                if (onDragFinished != null)
                {
                    onDragFinished();
                }
                
                OnValueDragFinished.SafeInvoke(value);
            }
        }

        protected void StartValueSetting(float startValue)
        {
            OnValueDragStarting.SafeInvoke(startValue);
        }

        /// <summary>
        /// Snaps the value to the nearest step and reports it only if it was already on a step.
        /// </summary>
        protected virtual void ValueChanged()
        {
            if (Steps > 0)
            {
                var prevValue = value;
                // Example with Steps 4: 0.3 becomes 0.25, which differs from before, so it returns
                // without raising OnValueChanged; a value already at 0.25 passes and is reported.
                value = Mathf.RoundToInt(value * Steps) / (float) Steps;
                if (Mathf.Abs(value - prevValue) > float.Epsilon)
                {
                    return;
                }
            }
            
            OnValueChanged.NullCheckInvoke(value);
        }

        /// <summary>
        /// AddIfNotPresent keeps repeated enables from registering ValueChanged twice; OnDisable
        /// removes it.
        /// </summary>
        protected virtual void OnEnable()
        {
            onChange.AddIfNotPresent(ValueChanged);
        }

        protected virtual void OnDisable()
        {
            onChange.RemoveIfPresent(ValueChanged);
        }
    }
}
