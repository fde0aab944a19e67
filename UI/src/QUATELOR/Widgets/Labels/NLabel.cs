/*
 * Label classes built on UILabel. NLabel post-processes every text assignment with upper-casing
 * and truncation, then runs its change delegates. NLabelValue shows a long or double through one
 * of two animation adapters. The last Setup, AnimateValue or SetValue call picks the active
 * adapter, and LateUpdate advances an eased animation while that adapter reports it is running.
 * Style lists are BBCode tag lists the label subscribes to; a change sets a dirty flag that
 * OnUpdate acts on. NLabelValueSlashValue renders a value, a separator and a second value, with
 * its own styles and optional reversed order.
 */
using System;
using System.Collections.Generic;
using QUATELOR.Common.Helpers.BBCode;
using Core.Utilities.ExtendedTypes;

namespace QUATELOR.Widgets.Labels
{
	public class NLabel : UILabel
	{
		public List<EventDelegate> OnChangeDelegates;
		public bool ToUpper;
		public int MaxSymbols;

		public override string text
		{
			get { return base.text; }
			set
			{
				// A null or empty value skips processing but is still assigned, and the delegates
				// still run.
				if(!string.IsNullOrEmpty(value))
				{
					if(ToUpper)
					{
						value = value.ToUpper();
					}
					// MaxSymbols 0 or less turns truncation off. For example, with MaxSymbols 10,
					// a 12-character string keeps its first 7 characters plus "...", giving
					// exactly 10. Any BBCode tags already in the string count toward the length.
					if(((value != null) && value.Length > MaxSymbols) && (MaxSymbols > 0))
					{
						value = value.Substring(0, MaxSymbols - 3) + "...";
					}
				}
				base.text = value;
				// The delegates run on every assignment, even when the text has not changed.
				EventDelegate.Execute(OnChangeDelegates);
			}
		}
	}

	public class NLabelValue : NLabel
	{
		public float ValueAnimationTime = 0.65f;

		public DG.Tweening.Ease ValueAnimationEase = DG.Tweening.Ease.OutQuart;

		/// <summary>
		/// Points at one of the two adapters below. It is null until the first Setup, AnimateValue
		/// or SetValue call, so IsAnimating and RefreshLabel need one of those calls first.
		/// </summary>
		protected QUATELOR.Common.NAdapters.IDataAdapterForLabelValueAnimation DataAdapterForLabelValueAnimation;

		protected string Postfix;
		protected ExtendedList<IBBCodeTag> ValueStyle;
		
		protected QUATELOR.Common.NAdapters.DataAdapterForLabelValueAnimation<Common.NAdapters.LongArithmeticGenericAdapter, long> DataAdapterForLabelValueAnimationLongType = new Common.NAdapters.DataAdapterForLabelValueAnimation<Common.NAdapters.LongArithmeticGenericAdapter, long>(default(Common.NAdapters.LongArithmeticGenericAdapter));

		protected QUATELOR.Common.NAdapters.DataAdapterForLabelValueAnimation<Common.NAdapters.DoubleArithmeticGenericAdapter, double> DataAdapterForLabelValueAnimationDoubleType = new Common.NAdapters.DataAdapterForLabelValueAnimation<Common.NAdapters.DoubleArithmeticGenericAdapter, double>(default(Common.NAdapters.DoubleArithmeticGenericAdapter));

		/// <summary>
		/// Holds every style list this label is subscribed to. ChangeStyle keeps it up to date so
		/// OnEnable and OnDisable can re-subscribe or detach all of them.
		/// </summary>
		protected List<ExtendedList<IBBCodeTag>> Styles = new List<ExtendedList<IBBCodeTag>>(4);

		float _valueAnimationTimePassed;
		bool _isDirty;

		public bool IsAnimating
		{
			get { return DataAdapterForLabelValueAnimation.IsAnimating(); }
		}

		/// <summary>
		/// Gives the active adapter's LastValue, or -1 while no adapter has been chosen.
		/// </summary>
		public double CurrentValue
		{
			get
			{
				if(DataAdapterForLabelValueAnimation == DataAdapterForLabelValueAnimationDoubleType)
				{
					return DataAdapterForLabelValueAnimationDoubleType.LastValue;
				}
				if(DataAdapterForLabelValueAnimation == DataAdapterForLabelValueAnimationLongType)
				{
					return DataAdapterForLabelValueAnimationLongType.LastValue;
				}
				return -1;
			}
		}
		
		/// <summary>
		/// Start and end are both set to the value, so nothing animates. The shared Setup then
		/// stores the postfix and style and draws the final value.
		/// </summary>
		public virtual void Setup(double value, Func<double, string> formatHandler = null, string postfix = null, ExtendedList<IBBCodeTag> valueStyle = null)
		{
			if(formatHandler == null)
			{
				formatHandler = QUATELOR.Common.ValueFormatHelper.GetFormatHandlerDouble(QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatDouble.Reduct);
			}

			DataAdapterForLabelValueAnimation = DataAdapterForLabelValueAnimationDoubleType;
			DataAdapterForLabelValueAnimationDoubleType.Init(formatHandler);
			DataAdapterForLabelValueAnimationDoubleType.Setup(value, value);
			Setup(postfix, valueStyle);
		}

		public virtual void Setup(long value, Func<long, string> formatHandler = null, string postfix = null, ExtendedList<IBBCodeTag> valueStyle = null)
		{
			if(formatHandler == null)
			{
				formatHandler = QUATELOR.Common.ValueFormatHelper.GetFormatHandlerLong(QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatLong.Reduct);
			}

			DataAdapterForLabelValueAnimation = DataAdapterForLabelValueAnimationLongType;
			DataAdapterForLabelValueAnimationLongType.Init(formatHandler);
			DataAdapterForLabelValueAnimationLongType.Setup(value, value);
			Setup(postfix, valueStyle);
		}

		/// <summary>
		/// Passes only the target to the adapter. OnAnimationStart then draws the adapter's start
		/// value and resets the timer, so LateUpdate runs the ease from zero.
		/// </summary>
		public void AnimateValue(double to)
		{
			DataAdapterForLabelValueAnimation = DataAdapterForLabelValueAnimationDoubleType;
			DataAdapterForLabelValueAnimationDoubleType.Setup(to);
			OnAnimationStart();
		}

		/// <summary>
		/// This method takes the target first, but the adapter's Setup takes the start value first.
		/// </summary>
		public void AnimateValue(double to, double from)
		{
			DataAdapterForLabelValueAnimation = DataAdapterForLabelValueAnimationDoubleType;
			DataAdapterForLabelValueAnimationDoubleType.Setup(from, to);
			OnAnimationStart();
		}

		public void AnimateValue(long to)
		{
			DataAdapterForLabelValueAnimation = DataAdapterForLabelValueAnimationLongType;
			DataAdapterForLabelValueAnimationLongType.Setup(to);
			OnAnimationStart();
		}

		public void AnimateValue(long to, long from)
		{
			DataAdapterForLabelValueAnimation = DataAdapterForLabelValueAnimationLongType;
			DataAdapterForLabelValueAnimationLongType.Setup(from, to);
			OnAnimationStart();
		}

		void OnAnimationStart()
		{
			SetValue(DataAdapterForLabelValueAnimation.GetStartValue());
			_valueAnimationTimePassed = 0;
		}

		/// <summary>
		/// Sets start and end to the same value and draws it at once.
		/// </summary>
		public void SetValue(double to)
		{
			DataAdapterForLabelValueAnimation = DataAdapterForLabelValueAnimationDoubleType;
			DataAdapterForLabelValueAnimationDoubleType.Setup(to, to);
			SetValue(DataAdapterForLabelValueAnimation.GetFinalValue());
		}

		public void SetValue(long to)
		{
			DataAdapterForLabelValueAnimation = DataAdapterForLabelValueAnimationLongType;
			DataAdapterForLabelValueAnimationLongType.Setup(to, to);
			SetValue(DataAdapterForLabelValueAnimation.GetFinalValue());
		}

		/// <summary>
		/// Zeroes both adapters, then shows the string styled with ValueStyle. Postfix is not
		/// appended.
		/// </summary>
		public void SetText(string newText)
		{
			DataAdapterForLabelValueAnimationLongType.Setup(0, 0);
			DataAdapterForLabelValueAnimationDoubleType.Setup(0.0, 0.0);
			
			var formattedText = newText;
			if(ValueStyle != null)
			{
				formattedText = Common.Helpers.BBCode.BBCodeTagHelper.ApplyStyleToText(formattedText, ValueStyle);
			}
			text = formattedText;
		}

		/// <summary>
		/// Unsubscribes and removes the old list, then adds and subscribes the new one. Passing
		/// null only detaches the old list.
		/// </summary>
		protected void ChangeStyle(ref ExtendedList<IBBCodeTag> styleRef, ExtendedList<IBBCodeTag> newStyle)
		{
			if(styleRef != null)
			{
				Styles.Remove(styleRef);
				styleRef.Changed -= OnStyleChanged;
			}
			styleRef = newStyle;
			if(styleRef != null)
			{
				Styles.Add(styleRef);
				styleRef.Changed += OnStyleChanged;
			}
		}

		/// <summary>
		/// Drops every style subscription on disable. They come back on enable, so style edits
		/// after re-enable redraw the label again.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();

			// Removing the handler before adding it leaves exactly one subscription, even if the
			// list was already subscribed.
			foreach(var style in Styles)
			{
				if(style != null)
				{
					style.Changed -= OnStyleChanged;
					style.Changed += OnStyleChanged;
				}
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			foreach(var style in Styles)
			{
				if(style != null)
				{
					style.Changed -= OnStyleChanged;
				}
			}
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			// Redraws after any subscribed style list raised Changed.
			if(_isDirty)
			{
				RefreshLabel();
			}
		}

		protected virtual void LateUpdate()
		{
			if(DataAdapterForLabelValueAnimation == null)
			{
				return;
			}
			if(!DataAdapterForLabelValueAnimation.IsAnimating())
			{
				return;
			}
			// Time builds up only while the adapter reports an animation in progress.
			_valueAnimationTimePassed += UnityEngine.Time.deltaTime;
			SetCurrentAnimationValue();
		}

		protected virtual void SetValue(string value)
		{
			// This is the single draw path: it appends Postfix, applies ValueStyle, then assigns
			// text, which also goes through NLabel's upper-casing and truncation.
			var formattedText = value + Postfix;
			if(ValueStyle != null)
			{
				formattedText = Common.Helpers.BBCode.BBCodeTagHelper.ApplyStyleToText(formattedText, ValueStyle);
			}
			text = formattedText;
		}

		/// <summary>
		/// Draws the final value when idle, or the current animation frame otherwise.
		/// </summary>
		protected void RefreshLabel()
		{
			if(!DataAdapterForLabelValueAnimation.IsAnimating())
			{
				SetValue(DataAdapterForLabelValueAnimation.GetFinalValue());
				return;
			}
			SetCurrentAnimationValue();
		}

		void OnStyleChanged()
		{
			_isDirty = true;
		}

		void SetCurrentAnimationValue()
		{
			float evaluatedLifetime;
			// For example, with the default 0.65 s and OutQuart, 0.3 s elapsed is t≈0.46, which
			// eases to 1-(1-t)^4≈0.92. Past 0.65 s the fraction is pinned to 1.
			if(_valueAnimationTimePassed < ValueAnimationTime + float.Epsilon)
			{
				evaluatedLifetime = DG.Tweening.Core.Easing.EaseManager.Evaluate(ValueAnimationEase, null, _valueAnimationTimePassed, ValueAnimationTime, 0, 0);
			}
			else
			{
				evaluatedLifetime = 1;
			}

			var value = DataAdapterForLabelValueAnimation.GetValue(evaluatedLifetime);
			SetValue(value);
		}

		void Setup(string postfix, ExtendedList<IBBCodeTag> valueStyle)
		{
			Postfix = postfix;

			// The style is attached before the first draw so that draw already uses it.
			ChangeStyle(ref ValueStyle, valueStyle);

			SetValue(DataAdapterForLabelValueAnimation.GetFinalValue());
		}
	}

	/// <summary>
	/// Joins the animated value and a fixed second value with Separator. ReverseValuesOrder puts
	/// the second value first.
	/// </summary>
	public class NLabelValueSlashValue : NLabelValue
	{
		public string Separator = " / ";

		public bool ReverseValuesOrder;
		public bool ShowOnlyOneValue;

		string _secondValue;
		string _secondValuePostfix;
		ExtendedList<IBBCodeTag> _secondValueStyle;
		ExtendedList<IBBCodeTag> _exceptionValueStyle;

		/// <summary>
		/// The second value is formatted once, with the postfix, and cached as a string. The
		/// animated value gets a null postfix, so for 5 and 10 with "%" the text is "5 / 10%".
		/// </summary>
		public void Setup(double animatedValue, double secondValue, Func<double, string> formatHandler = null, string postfix = null, ExtendedList<IBBCodeTag> animatedValueStyle = null, ExtendedList<IBBCodeTag> exceptionValueStyle = null, ExtendedList<IBBCodeTag> secondValueStyle = null)
		{
			if(formatHandler == null)
			{
				formatHandler = QUATELOR.Common.ValueFormatHelper.GetFormatHandlerDouble(QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatDouble.Reduct);
			}
		
			_secondValuePostfix = postfix;
			_secondValue = formatHandler(secondValue) + postfix;

			DataAdapterForLabelValueAnimation = DataAdapterForLabelValueAnimationDoubleType;
			DataAdapterForLabelValueAnimationDoubleType.Init(formatHandler);
			DataAdapterForLabelValueAnimationDoubleType.Setup(animatedValue, animatedValue);
			DataAdapterForLabelValueAnimationDoubleType.SetupSecondValue(secondValue);

			ChangeStyle(ref _exceptionValueStyle, exceptionValueStyle);
			ChangeStyle(ref _secondValueStyle, secondValueStyle);

			// Sets the adapter again through NLabelValue.Setup, which also attaches the animated
			// style and draws the label.
			Setup(animatedValue, formatHandler, null, animatedValueStyle);
		}

		public void Setup(long animatedValue, long secondValue, Func<long, string> formatHandler = null, string postfix = null, ExtendedList<IBBCodeTag> animatedValueStyle = null, ExtendedList<IBBCodeTag> exceptionValueStyle = null, ExtendedList<IBBCodeTag> secondValueStyle = null)
		{
			if(formatHandler == null)
			{
				formatHandler = QUATELOR.Common.ValueFormatHelper.GetFormatHandlerLong(Common.Helpers.NFormatHelperEnums.ValueFormatLong.Default);
			}

			// Unlike the double overload, the postfix here goes to Postfix and is appended once
			// after both values.
			_secondValue = formatHandler(secondValue);

			DataAdapterForLabelValueAnimation = DataAdapterForLabelValueAnimationLongType;
			DataAdapterForLabelValueAnimationLongType.Init(formatHandler);
			DataAdapterForLabelValueAnimationLongType.Setup(animatedValue, animatedValue);
			DataAdapterForLabelValueAnimationLongType.SetupSecondValue(secondValue);
			
			ChangeStyle(ref _exceptionValueStyle, exceptionValueStyle);
			ChangeStyle(ref _secondValueStyle, secondValueStyle);

			Setup(animatedValue, formatHandler, postfix, animatedValueStyle);
		}

		public void SetSecondValue(double secondValue)
		{
			DataAdapterForLabelValueAnimationDoubleType.SetupSecondValue(secondValue);
			_secondValue = DataAdapterForLabelValueAnimationDoubleType.FormatValue(secondValue) + _secondValuePostfix;
			// Redraws through RefreshLabel, so mid-animation the label shows the current frame
			// with the new second value.
			RefreshLabel();
		}
		
		public void SetSecondValue(long secondValue)
		{
			DataAdapterForLabelValueAnimationLongType.SetupSecondValue(secondValue);
			_secondValue = DataAdapterForLabelValueAnimationLongType.FormatValue(secondValue);
			RefreshLabel();
		}

		protected override void SetValue(string value)
		{
			if(ShowOnlyOneValue)
			{
				base.SetValue(value);
				return;
			}

			// The separator is attached to whichever part comes second, so it takes that part's
			// style. For example, "5" and "10" give "5 / 10", or "10 / 5" when reversed.
			var formattedValue = ReverseValuesOrder ? Separator + value : value;
			// The adapter decides from the order flag whether the animated value uses the
			// exception style or the normal one.
			var style = DataAdapterForLabelValueAnimation.IsExceptionValue(ReverseValuesOrder) ? _exceptionValueStyle : ValueStyle;
			if(style != null)
			{
				formattedValue = Common.Helpers.BBCode.BBCodeTagHelper.ApplyStyleToText(formattedValue, style);
			}

			var formattedSecondValue = ReverseValuesOrder ? _secondValue : (Separator + _secondValue);
			if(_secondValueStyle != null)
			{
				formattedSecondValue = Common.Helpers.BBCode.BBCodeTagHelper.ApplyStyleToText(formattedSecondValue, _secondValueStyle);
			}

			var formattedText = new System.Text.StringBuilder();
			if(ReverseValuesOrder)
			{
				formattedText.Append(formattedSecondValue);
				formattedText.Append(formattedValue);
			}
			else
			{
				formattedText.Append(formattedValue);
				formattedText.Append(formattedSecondValue);
			}
			formattedText.Append(Postfix);

			text = formattedText.ToString();
		}

		void Setup(double animatedValue, Func<double, string> formatHandler = null, string postfix = null, ExtendedList<IBBCodeTag> valueStyle = null)
		{
			base.Setup(animatedValue, formatHandler, postfix, valueStyle);
		}

		void Setup(long animatedValue, Func<long, string> formatHandler = null, string postfix = null, ExtendedList<IBBCodeTag> valueStyle = null)
		{
			base.Setup(animatedValue, formatHandler, postfix, valueStyle);
		}
	}
}
