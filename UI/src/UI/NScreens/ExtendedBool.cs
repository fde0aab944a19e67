using System;

namespace UI.NScreens
{
    /// <summary>
    /// A bool that calls its callbacks when it is set to a different value; setting an equal value does nothing.
    /// Release drops every callback.
    /// </summary>
    public class ExtendedBool
    {
        private bool _value;
        private Action _callbacks;

        public ExtendedBool(bool initialValue = false)
        {
            _value = initialValue;
        }

        public bool Value
        {
            get { return _value; }
            set
            {
                if (_value == value)
                {
                    return;
                }

                _value = value;
                _callbacks?.Invoke();
            }
        }

        public void AddCallback(Action callback)
        {
            _callbacks += callback;
        }

        public void Release()
        {
            _callbacks = null;
        }
    }
}
