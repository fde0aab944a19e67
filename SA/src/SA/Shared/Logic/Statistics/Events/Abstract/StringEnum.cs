/*
 * Base for string-valued enum types, where each value is an instance of a subclass carrying its
 * text.
 */
namespace SA.Shared.Logic.Statistics.Events.Abstract
{
    public abstract class StringEnum
    {
        public string Value { get; private set; }

        /// <summary>
        /// Null or empty input gives null rather than an instance with an empty Value.
        /// </summary>
        public static T Create<T>(string value) where T : StringEnum, new()
        {
            if (string.IsNullOrEmpty(value))
                return null;

            var value2Enum = new T();
            value2Enum.Value = value;
            return value2Enum;
        }
    }
}
