using System;
using System.Collections.Generic;

namespace UI.NScreens
{
    /// <summary>
    /// A value that reports its changes: setting a different value raises Changed with (previous, current); setting
    /// an equal value does nothing. A handler given to the constructor is subscribed to Changed.
    /// </summary>
    public class NotifyObject<T>
    {
        private T _value;

        public event Action<T, T> Changed;

        public NotifyObject() : this(default(T), null)
        {
        }

        public NotifyObject(T initialValue, Action<T, T> onChanged = null)
        {
            _value = initialValue;
            if (onChanged != null)
            {
                Changed += onChanged;
            }
        }

        public T Value
        {
            get { return _value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }

                var previous = _value;
                _value = value;
                Changed?.Invoke(previous, value);
            }
        }
    }

    public class NotifyInt : NotifyObject<int>
    {
        public NotifyInt(int initialValue = 0, Action<int, int> onChanged = null) : base(initialValue, onChanged)
        {
        }
    }

    public class NotifyFloat : NotifyObject<float>
    {
        public NotifyFloat(float initialValue = 0f, Action<float, float> onChanged = null) : base(initialValue, onChanged)
        {
        }
    }
}
