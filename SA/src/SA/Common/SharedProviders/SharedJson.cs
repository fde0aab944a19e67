/*
 * Lets shared code serialize and parse JSON through whichever implementation the host registers
 * with SetConverter. Every call forwards to that one converter, and calls made before registration
 * throw InvalidOperationException.
 */
using System;

namespace SA.Common.SharedProviders
{
    /// <summary>
    /// The JSON converter shared code uses, set by the host with SetConverter.
    /// </summary>
    public static class SharedJson
    {
        public interface IJson
        {
            string Serialize<T>(T instance);
            string Serialize<T>(T instance, bool indent);
            string SerializeWithTypes<T>(T instance);
            string SerializeWithTypes<T>(T instance, bool indent);
            T Deserialize<T>(string contents);
            object Deserialize(string contents, Type type);
        }

        private static IJson _converter;

        /// <summary>
        /// Replaces any earlier converter; passing null makes later calls throw again.
        /// </summary>
        public static void SetConverter(IJson converter)
        {
            _converter = converter;
        }

        private static IJson Converter
        {
            get
            {
                // The field is read once into a local so that the null check and the call use the
                // same converter.
                var converter = _converter;
                if (converter == null)
                    throw new InvalidOperationException("SharedJson used before SetConverter");
                return converter;
            }
        }

        /// <summary>
        /// Uses the overload without the indent flag.
        /// </summary>
        public static string Serialize<T>(T instance) => Converter.Serialize(instance);

        public static T Deserialize<T>(string contents) => Converter.Deserialize<T>(contents);

        public static object Deserialize(string contents, Type type) => Converter.Deserialize(contents, type);
    }
}
