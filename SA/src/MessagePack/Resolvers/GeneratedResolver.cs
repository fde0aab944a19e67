/*
 * Resolves MessagePack formatters through a singleton whose per-type nested static cache asks a
 * helper for a formatter once, on first use of each T.
 */
namespace MessagePack.Resolvers
{
    public class GeneratedResolver : IFormatterResolver
    {
        public static readonly IFormatterResolver Instance = new GeneratedResolver();

        GeneratedResolver()
        {

        }

        public MessagePack.Formatters.IMessagePackFormatter<T> GetFormatter<T>()
        {
            return FormatterCache<T>.formatter;
        }

        static class FormatterCache<T>
        {
            public static readonly MessagePack.Formatters.IMessagePackFormatter<T> formatter;

            static FormatterCache()
            {
                var f = GeneratedResolverGetFormatterHelper.GetFormatter(typeof(T));
                // When the helper returns null, formatter stays null, so GetFormatter returns null
                // for that T.
                if (f != null)
                {
                    formatter = (MessagePack.Formatters.IMessagePackFormatter<T>)f;
                }
            }
        }
    }
}
