/*
 * Serializes and deserializes values with LZ4-compressed MessagePack, always looking up formatters
 * through a private composite resolver whose resolver list is set by Init. Each public extension
 * method passes to a private counterpart that wraps the serializer call, logs any exception
 * through SharedLogs and rethrows it. A DataResult is written as two consecutive messages in one
 * stream, error first, then data. It is read back in that same order. Init should run before any
 * type is first serialized, because each type's formatter is looked up once and then cached.
 */
using System;
using System.IO;
using MessagePack;
using MessagePack.Formatters;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;

namespace SA.Shared.Protocol
{
    public static class MessagePackUtil
    {
        private class CustomCompositeResolver : IFormatterResolver
        {
            public static readonly IFormatterResolver Instance = new CustomCompositeResolver();
            /// <summary>
            /// Resolvers are asked in array order, and the first non-null formatter wins. With the
            /// default empty array, no type gets a formatter.
            /// </summary>
            public static IFormatterResolver[] Resolvers = { };

            private CustomCompositeResolver()
            { }

            public IMessagePackFormatter<T> GetFormatter<T>()
            {
                return FormatterCache<T>.Formatter;
            }

            private static class FormatterCache<T>
            {
                public static readonly IMessagePackFormatter<T> Formatter;

                /// <summary>
                /// Runs once per T, on its first GetFormatter call, so later changes to Resolvers
                /// do not reach types already cached. If no resolver answers, Formatter stays null.
                /// </summary>
                static FormatterCache()
                {
                    foreach (var resolver in Resolvers)
                    {
                        var formatter = resolver.GetFormatter<T>();

                        if (formatter != null)
                        {
                            Formatter = formatter;
                            return;
                        }
                    }
                }
            }
        }

        public static byte[] MessagePackSerialize<T>(this DataResult<T> dataResult)
        {
            return Serialize<T>(dataResult);
        }

        private static byte[] Serialize<T>(this DataResult<T> dataResult)
        {
            var stream = new MemoryStream();

            try
            {
                // Error must be written before Data, because DeserializeDataResult reads the two
                // messages back in this order.
                LZ4MessagePackSerializer.Serialize(stream, dataResult.Error, CustomCompositeResolver.Instance);

                LZ4MessagePackSerializer.Serialize(stream, dataResult.Data, CustomCompositeResolver.Instance);
            }
            catch (Exception e)
            {
                SharedLogs.Instance.LogError(e.ToString());
                throw;
            }
            var resultBytes = stream.ToArray();

            return resultBytes;
        }

        public static byte[] MessagePackSerialize<T>(this T data)
        {
            return Serialize<T>(data);
        }

        private static byte[] Serialize<T>(this T data)
        {
            try
            {
                return LZ4MessagePackSerializer.Serialize<T>(data, CustomCompositeResolver.Instance);
            }
            catch (Exception e)
            {
                SharedLogs.Instance.LogError(e.ToString());
                throw;
            }
        }

        public static DataResult<T> MessagePackDeserializeDataResult<T>(this byte[] bytes)
        {
            return DeserializeDataResult<T>(bytes);
        }

        private static DataResult<T> DeserializeDataResult<T>(this byte[] bytes)
        {
            ErrorContainer error;
            T data;
            try
            {
                var stream = new MemoryStream(bytes);

                // The true flag makes each call read only its own message, so the Data read starts
                // where the Error message ended.
                error = LZ4MessagePackSerializer.Deserialize<ErrorContainer>(stream, CustomCompositeResolver.Instance, true);

                data = LZ4MessagePackSerializer.Deserialize<T>(stream, CustomCompositeResolver.Instance, true);
            }
            catch (Exception e)
            {
                SharedLogs.Instance.LogError(e.ToString());
                throw;
            }

            return new DataResult<T> { Error = error, Data = data };
        }

        public static T MessagePackDeserialize<T>(this byte[] bytes)
        {
            return Deserialize<T>(bytes);
        }

        private static T Deserialize<T>(this byte[] bytes)
        {
            try
            {
                return LZ4MessagePackSerializer.Deserialize<T>(bytes, CustomCompositeResolver.Instance);
            }
            catch (Exception e)
            {
                SharedLogs.Instance.LogError(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Replaces the whole resolver array. Types looked up before this call keep their cached
        /// formatter.
        /// </summary>
        public static void Init(params IFormatterResolver[] resolvers)
        {
            CustomCompositeResolver.Resolvers = resolvers;
        }
    }
}
