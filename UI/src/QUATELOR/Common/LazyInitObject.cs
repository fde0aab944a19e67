using System;

namespace QUATELOR.Common
{
    /// <summary>
    /// An object made by its factory on the first read of Value and kept afterwards. NotNull tells whether it has
    /// been made, without making it.
    /// </summary>
    public class LazyInitObject<T> where T : class
    {
        private readonly Func<T> _factory;
        private T _value;

        public LazyInitObject(Func<T> factory)
        {
            _factory = factory;
        }

        public bool NotNull => _value != null;

        public T Value => _value ?? (_value = _factory());
    }
}
