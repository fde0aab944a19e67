/*
 * Inspector-facing wrapper around a child NLabelValueSlashValue. Setup, animation and value calls
 * are forwarded to that label. The inspector's bold and colour settings for the first, second and
 * exception values become BBCode tag lists. These same list instances are passed to the label on
 * every setup, and the label subscribes to their Changed event. The lists are rebuilt on enable
 * and whenever LateUpdate finds an inspector field that differs from its cached copy.
 */
using System;
using UnityEngine;

namespace QUATELOR.Widgets.Labels.LabelWidget
{
	public class NWidgetValueSlashValue : MonoBehaviour
	{
		public bool ValueIsColored;

		public Color ValueColor = Color.white;

		public bool ValueIsBold;

		public string Postfix = string.Empty;

		public bool SecondValueIsColored;

		public Color SecondValueColor = Color.white;

		public bool SecondValueIsBold;

		public bool ExceptionValueIsColored;

		public Color ExceptionValueColor = Color.white;

		/// <summary>
		/// Each style list is created once and refilled in place, so the reference held by the
		/// label stays valid.
		/// </summary>
		readonly Core.Utilities.ExtendedTypes.ExtendedList<Common.Helpers.BBCode.IBBCodeTag> _valueStyle = new Core.Utilities.ExtendedTypes.ExtendedList<Common.Helpers.BBCode.IBBCodeTag>();
		readonly Core.Utilities.ExtendedTypes.ExtendedList<Common.Helpers.BBCode.IBBCodeTag> _exceptionValueStyle = new Core.Utilities.ExtendedTypes.ExtendedList<Common.Helpers.BBCode.IBBCodeTag>();

		readonly Core.Utilities.ExtendedTypes.ExtendedList<Common.Helpers.BBCode.IBBCodeTag> _secondValueStyle = new Core.Utilities.ExtendedTypes.ExtendedList<Common.Helpers.BBCode.IBBCodeTag>();

		/// <summary>
		/// These cached copies of the inspector fields let LateUpdate detect edits without
		/// rebuilding the lists every frame.
		/// </summary>
		bool _cachedValueIsColored;
		Color _cachedValueColor;
		bool _cachedValueIsBold;

		bool _cachedSecondValueIsColored;
		Color _cachedSecondValueColor;
		bool _cachedSecondValueIsBold;

		bool _cachedExceptionValueIsColored;
		Color _cachedExceptionValueColor;

		NLabelValueSlashValue _labelValue;

		/// <summary>
		/// Reads the backing field directly, so it only works after LabelValue has been read, for
		/// example by any Setup call.
		/// </summary>
		public bool IsAnimating
		{
			get { return _labelValue.IsAnimating; }
		}

		public NLabelValueSlashValue LabelValue
		{
			get
			{
				if(_labelValue == null)
				{
					// Passing true also finds the label on an inactive child or on this object
					// itself.
					_labelValue = GetComponentInChildren<NLabelValueSlashValue>(true);
				}
				return _labelValue;
			}
		}

		public bool ReverseValuesOrder
		{
			set { LabelValue.ReverseValuesOrder = value; }
		}

		/// <summary>
		/// Single-value form: the second value is passed as 0, and ShowOnlyOneValue makes the label
		/// draw only the first value.
		/// </summary>
		public void SetupDoubleValue(double value, Func<double, string> formatHandler = null, string postfix = null)
		{
			LabelValue.ShowOnlyOneValue = true;
			SetupTextValue(ref postfix);
			LabelValue.Setup(value, 0, formatHandler, postfix, _valueStyle, _exceptionValueStyle, _secondValueStyle);
		}

		public void SetupLongValue(long value, Func<long, string> formatHandler = null, string postfix = null)
		{
			LabelValue.ShowOnlyOneValue = true;
			SetupTextValue(ref postfix);
			LabelValue.Setup(value, 0, formatHandler, postfix, _valueStyle, _secondValueStyle);
		}
		
		public void SetupDoubleValue(double animatedValue, double secondValue, Func<double, string> formatHandler = null, string postfix = null)
		{
			LabelValue.ShowOnlyOneValue = false;
			SetupTextValue(ref postfix);
			LabelValue.Setup(animatedValue, secondValue, formatHandler, postfix, _valueStyle, _exceptionValueStyle, _secondValueStyle);
		}

		public void SetupLongValue(long animatedValue, long secondValue, Func<long, string> formatHandler = null, string postfix = null)
		{
			LabelValue.ShowOnlyOneValue = false;
			SetupTextValue(ref postfix);
			LabelValue.Setup(animatedValue, secondValue, formatHandler, postfix, _valueStyle, _exceptionValueStyle, _secondValueStyle);
		}

		public void SetupTextValue(string text)
		{
			LabelValue.SetText(text);
		}
		
		public void SetSecondValue(double secondValue)
		{
			LabelValue.SetSecondValue(secondValue);
		}

		public void SetSecondValue(long secondValue)
		{
			LabelValue.SetSecondValue(secondValue);
		}

		public void AnimateValue(double to)
		{
			LabelValue.AnimateValue(to);
		}

		/// <summary>
		/// The argument order is swapped because the label's overload takes the target value first.
		/// </summary>
		public void AnimateValue(double from, double to)
		{
			LabelValue.AnimateValue(to, from);
		}

		public void AnimateValue(long to)
		{
			LabelValue.AnimateValue(to);
		}

		public void AnimateValue(long from, long to)
		{
			LabelValue.AnimateValue(to, from);
		}

		public void SetValue(double value)
		{
			LabelValue.SetValue(value);
		}

		public void SetValue(long value)
		{
			LabelValue.SetValue(value);
		}

		/// <summary>
		/// Substitutes the inspector Postfix only when the caller passes null or an empty string. A
		/// caller's "%" is kept, but null becomes Postfix.
		/// </summary>
		void SetupTextValue(ref string postfix)
		{
			if(string.IsNullOrEmpty(postfix))
			{
				postfix = Postfix;
			}
		}

		protected void OnEnable()
		{
			RefreshStyle();
		}

		/// <summary>
		/// Polls the inspector fields each frame. The first-value and exception styles are rebuilt
		/// together, because both depend on ValueIsBold.
		/// </summary>
		protected virtual void LateUpdate()
		{
			if(ValueIsColored != _cachedValueIsColored ||
				ValueColor != _cachedValueColor ||
				ValueIsBold != _cachedValueIsBold ||
				ExceptionValueIsColored != _cachedExceptionValueIsColored ||
				ExceptionValueColor != _cachedExceptionValueColor)
			{
				RefreshValueStyle();
			}
			if(SecondValueIsColored != _cachedSecondValueIsColored ||
				SecondValueColor != _cachedSecondValueColor ||
				SecondValueIsBold != _cachedSecondValueIsBold)
			{
				RefreshSecondValueStyle();
			}
		}

		void RefreshStyle()
		{
			RefreshValueStyle();
			RefreshSecondValueStyle();
		}

		void RefreshValueStyle()
		{
			RefreshStyle(ref _cachedValueIsColored, ref _cachedValueColor, ref _cachedValueIsBold, _valueStyle, ValueIsColored, ValueColor, ValueIsBold);
			// The exception style takes its bold flag from ValueIsBold and stores it in the same
			// cached bold field.
			RefreshStyle(ref _cachedExceptionValueIsColored, ref _cachedExceptionValueColor, ref _cachedValueIsBold, _exceptionValueStyle, ExceptionValueIsColored, ExceptionValueColor, ValueIsBold);
		}

		void RefreshSecondValueStyle()
		{
			RefreshStyle(ref _cachedSecondValueIsColored, ref _cachedSecondValueColor, ref _cachedSecondValueIsBold, _secondValueStyle, SecondValueIsColored, SecondValueColor, SecondValueIsBold);
		}

		/// <summary>
		/// Stores the new settings in the cache, then rebuilds the list from scratch. The tag order
		/// is bold, then clear colour, then the colour tag. With bold and colour both on, the list
		/// holds three tags; with both off, it is empty.
		/// </summary>
		void RefreshStyle(ref bool cachedValueIsColored, ref Color cachedValueColor, ref bool cachedValueIsBold, Core.Utilities.ExtendedTypes.ExtendedList<Common.Helpers.BBCode.IBBCodeTag> style, bool valueIsColored, Color valueColor, bool valueIsBold)
		{
			cachedValueIsColored = valueIsColored;
			cachedValueColor = valueColor;
			cachedValueIsBold = valueIsBold;

			// Clearing and refilling happen inside one transaction on the list.
			style.StartTransaction();
			style.Clear();
			if(valueIsBold)
			{
				style.Add(new Common.Helpers.BBCode.BBCodeTag(Common.Helpers.BBCode.BBCode.Bold));
			}
			if(valueIsColored)
			{
				style.Add(new Common.Helpers.BBCode.BBCodeTag(Common.Helpers.BBCode.BBCode.ClearColor));
				style.Add(new Common.Helpers.BBCode.BBCodeColorTag(valueColor));
			}
			style.CommitTransaction();
		}
	}
}
