/*
 * Forwards value setup, plain value setting and animation to the NLabelValue found among its
 * children. It supplies that label with a style list of BBCode tags built from the inspector
 * fields. The list is rebuilt on enable and in LateUpdate whenever bold, colored or color differs
 * from the values last built. The same list instance is passed to every Setup call. The Postfix
 * field fills in when a setup call gives no postfix.
 */
using Core.Utilities.ExtendedTypes;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Common.Helpers.BBCode;
using System;
using UnityEngine;

namespace QUATELOR.Widgets.Labels.LabelWidget
{
    /// <summary>
    /// Implement SetValue walking to child LabelValue.
    /// </summary>
    public class NWidgetValue : MonoBehaviour
    {
        public bool ValueIsColored;
        public bool ValueIsBold;
        public Color ValueColor = Color.white;
        public string Postfix = string.Empty;
        
        /// <summary>
        /// Copies of the style fields as of the last RefreshStyle, compared in LateUpdate to spot
        /// changes.
        /// </summary>
        private bool _cachedValueIsColored;
        private bool _cachedValueIsBold;
        private Color _cachedValueColor = Color.white;
        private NLabelValue _labelValue;
        /// <summary>
        /// One list reused by every rebuild; RefreshStyle wraps its changes between
        /// StartTransaction and CommitTransaction.
        /// </summary>
        private readonly ExtendedList<IBBCodeTag> _valueStyle = new ExtendedList<IBBCodeTag>();

        public NLabelValue LabelValue
        {
            get
            {
                // Searches inactive children too; once found it is cached, and while none is found
                // the search repeats on each access.
                if (_labelValue == null)
                    _labelValue = GetComponentInChildren<NLabelValue>(true);
                return _labelValue;
            }
        }

        /// <summary>
        /// Set up with cash and double as param.
        /// </summary>
        public void SetupDoubleValue(double value, NFormatHelperEnums.ValueFormatDouble valueFormat, string postfix = null)
        {
            // Maps the format enum to a formatter and defers to the overload below; the long
            // overloads do the same.
            SetupDoubleValue(value, ValueFormatHelper.GetFormatHandlerDouble(valueFormat), postfix);
        }

        /// <summary>
        /// Set up with cash and double as param.
        /// </summary>
        public void SetupDoubleValue(double value, Func<double, string> formatHandler = null, string postfix = null)
        {
            SetupTextValue(ref postfix);
            LabelValue.Setup(value, formatHandler, postfix, _valueStyle);
        }

        /// <summary>
        /// Set up with cash and long as param.
        /// </summary>
        public void SetupLongValue(long value, NFormatHelperEnums.ValueFormatLong valueFormat, string postfix = null)
        {
            SetupLongValue(value, ValueFormatHelper.GetFormatHandlerLong(valueFormat), postfix);
        }

        /// <summary>
        /// Set up with cash and long as param.
        /// </summary>
        public void SetupLongValue(long value, Func<long, string> formatHandler = null, string postfix = null)
        {
            SetupTextValue(ref postfix);
            LabelValue.Setup(value, formatHandler, postfix, _valueStyle);
        }

        /// <summary>
        /// Set up using text value.
        /// </summary>
        public void SetupTextValue(string text)
        {
            LabelValue.SetText(text);
        }

        /// <summary>
        /// Animate value to. Smart setup or not needed.
        /// </summary>
        public void AnimateValue(double to)
        {
            LabelValue.AnimateValue(to);
        }

        /// <summary>
        /// Animate value from to/
        /// </summary>
        public void AnimateValue(double from, double to)
        {
            // NLabelValue takes the target first and the start second, so the arguments are
            // swapped here and in the long overload.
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

        /// <summary>
        /// Set value setup free.
        /// </summary>
        public void SetValue(double value)
        {
            LabelValue.SetValue(value);
        }

        /// <summary>
        /// Set value setup free.
        /// </summary>
        public void SetValue(long value)
        {
            LabelValue.SetValue(value);
        }

        #region UnityMethods

        protected void OnEnable()
        {
            RefreshStyle();
        }

        protected virtual void LateUpdate()
        {
            // Checked every frame, so changes to the style fields made from the inspector or from
            // code take effect without any call.
            if (ValueIsBold != _cachedValueIsBold || ValueIsColored != _cachedValueIsColored || ValueColor != _cachedValueColor)
            {
                RefreshStyle();
            }
        }

		#endregion
        #region Private methods

		/// <summary>
		/// Only resolves the postfix: a null or empty argument is replaced by the Postfix field,
		/// e.g. SetupLongValue(5) with Postfix "%" passes "%".
		/// </summary>
		private void SetupTextValue(ref string postfix)
        {
            if (string.IsNullOrEmpty(postfix))
            {
                postfix = Postfix;
            }
        }

        /// <summary>
        /// Records the current fields, then rebuilds the tags in order: bold first, then a
        /// ClearColor tag followed by the colour tag for ValueColor.
        /// </summary>
        private void RefreshStyle()
        {
            _cachedValueIsColored = ValueIsColored;
            _cachedValueColor = ValueColor;
            _cachedValueIsBold = ValueIsBold;
            _valueStyle.StartTransaction();
            _valueStyle.Clear();
            if (ValueIsBold) _valueStyle.Add(new BBCodeTag(BBCode.Bold));
            if (ValueIsColored)
            {
                _valueStyle.Add(new BBCodeTag(BBCode.ClearColor));
                _valueStyle.Add(new BBCodeColorTag(ValueColor));
            }
            _valueStyle.CommitTransaction();
        }

		#endregion
    }
}
