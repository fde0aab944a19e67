using System;

namespace QUATELOR.Common.NAdapters
{
    /// <summary>
    /// The numbers behind an animated value label: it slides from a start value to a final one (GetValue with the
    /// eased progress, 0 to 1) and formats them with the label's format handler. The animation ends when the final
    /// value has been given out (progress 1). A second value (a limit) makes the value an exception when it is above
    /// the limit.
    /// </summary>
    public class DataAdapterForLabelValueAnimation<TAdapter, T> : IDataAdapterForLabelValueAnimation
        where TAdapter : IArithmeticGenericAdapter<T>
    {
        private readonly TAdapter _adapter;
        private Func<T, string> _formatHandler;
        private T _from;
        private T _to;
        private T _secondValue;
        private bool _hasSecondValue;
        private bool _isAnimating;

        public DataAdapterForLabelValueAnimation(TAdapter adapter)
        {
            _adapter = adapter;
        }

        /// <summary>
        /// The value shown last.
        /// </summary>
        public T LastValue { get; private set; }

        public void Init(Func<T, string> formatHandler)
        {
            _formatHandler = formatHandler;
        }

        /// <summary>
        /// Slides from the value shown now to the given one.
        /// </summary>
        public void Setup(T to)
        {
            Setup(LastValue, to);
        }

        public void Setup(T from, T to)
        {
            _from = from;
            _to = to;
            _isAnimating = !_adapter.IsEqual(from, to);
            if (!_isAnimating)
            {
                LastValue = to;
            }
        }

        public void SetupSecondValue(T secondValue)
        {
            _secondValue = secondValue;
            _hasSecondValue = true;
        }

        public string FormatValue(T value)
        {
            return _formatHandler != null ? _formatHandler(value) : value.ToString();
        }

        public bool IsExceptionValue(bool valuesReversed)
        {
            return _hasSecondValue && !_adapter.IsLessOrEqual(LastValue, _secondValue);
        }

        public bool IsAnimating()
        {
            return _isAnimating;
        }

        public string GetValue(float tweenCoefficent)
        {
            if (tweenCoefficent >= 1f)
            {
                _isAnimating = false;
                LastValue = _to;
            }
            else
            {
                LastValue = _adapter.Lerp(_from, _to, tweenCoefficent);
            }

            return FormatValue(LastValue);
        }

        public string GetStartValue()
        {
            LastValue = _from;
            return FormatValue(_from);
        }

        public string GetFinalValue()
        {
            if (!_isAnimating)
            {
                LastValue = _to;
            }

            return FormatValue(_to);
        }
    }
}
