using System;

namespace Core.Utilities.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Creates the field's value on first use.
        /// </summary>
        public static T LazyCreate<T>(ref T field, Func<T> create) where T : class
        {
            return field ?? (field = create());
        }
    }
}
