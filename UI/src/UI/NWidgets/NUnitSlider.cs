/*
 * A slider that splits its value around a starting point into two coefficients from 0 to 1. One
 * gives how much of the range below the start is kept, and the other gives how much of the range
 * above it is taken. Setup fixes the start, and the start is reset whenever a drag begins. Each
 * value change recomputes both coefficients and reports them with the raw value through
 * OnValuesChanged.
 */
using System;
using Core.Utilities.Extensions;
using QUATELOR.Widgets;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace UI.NWidgets
{
	public class NUnitSlider : NSlider
	{
		public event Action<float, float, float> OnValuesChanged;
		
		private float _existingCoeff;
		private float _availableCoeff;
		private float _startingValue;
        private bool _isInitialized;

		protected override void OnEnable()
		{
			base.OnEnable();
			onChange.AddIfNotPresent(ValueChanged);
			OnValueDragStarting += ValueDragStarting;
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();
			onChange.RemoveIfPresent(ValueChanged);
			OnValueDragStarting -= ValueDragStarting;
		}

        private void LateUpdate()
        {
            if (_isInitialized)
            {
                return;
            }

            // Forces one refresh on the first LateUpdate; later frames return at once.
            _isInitialized = true;

            ForceUpdate();
        }

		public void Setup(float startValue)
		{
			SetStartValue(startValue, true);
		}

        public override void ChangeValue(float change)
		{
			ChangeValue(change, false);
		}

		public void ChangeValue(float change, bool isConsecutive)
		{
			// Button steps do nothing while nothing listens to OnValuesChanged. Otherwise the
			// value moves by the change and is held within 0 to 1.
			if (OnValuesChanged == null)
			{
				return;
			}

			value = Mathf.Clamp01(value + change);
		}        

		private void SetStartValue(float startValue, bool invokeEvent)
		{
			if (invokeEvent)
			{
				StartValueSetting(startValue);
			}

			_startingValue = startValue;
			value = startValue;

			SetValue(startValue);
		}

		private void SetValue(float newValue)
		{
			var existingValue = Mathf.Clamp(newValue, 0f, _startingValue);
			var availableValue = Mathf.Clamp(newValue, _startingValue, 1f);

			// For a start of 0.4, a value of 0.2 gives 0.5 and 0, and a value of 0.7 gives 1 and
			// 0.5. A start of 0 or 1 makes the side with no range report 1.
			_existingCoeff = Mathf.Abs(_startingValue) < float.Epsilon ? 1f : Mathf.InverseLerp(0f, _startingValue, existingValue);
			_availableCoeff = Mathf.Abs(_startingValue - 1f) < float.Epsilon ? 1f : Mathf.InverseLerp(_startingValue, 1f, availableValue);

			OnValuesChanged.SafeInvoke(newValue, _existingCoeff, _availableCoeff);
		}

		private void ValueDragStarting(float startValue)
		{
			SetStartValue(startValue, false);
		}
        
		protected override void ValueChanged()
		{
			base.ValueChanged();
			SetValue(value);
		}
	}
}
