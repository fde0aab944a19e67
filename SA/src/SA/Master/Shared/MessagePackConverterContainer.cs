/*
 * Keeps a fixed registry of MessagePack converters keyed by the exact type each one handles. The
 * constructor fills it once, and callers look it up by Type or by generic parameter. Plain types
 * use GenericConverter, which defers to MessagePackUtil. DataResult payloads get their own
 * converter that uses MessagePackUtil's DataResult routines. Looking up any type that was not
 * registered throws NoConverterException.
 */
using SA.Shared.Protocol;
using System;
using System.Collections.Generic;
using SA.Common.Versioning;

using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Common;

namespace SA.Master.Shared
{
    public sealed class MessagePackConverterContainer
    {
        private readonly Dictionary<Type, IMessagePackConverter> _converters;

        public MessagePackConverterContainer()
        {
            _converters = new Dictionary<Type, IMessagePackConverter>();
            
            AddConverter(new GenericConverter<RegistrationResponseData>());
            // Stored under DataResult<RegistrationResponseData>, a different key from the plain
            // RegistrationResponseData entry above, so neither replaces the other.
            AddConverter(new GenericDataResultConverter<RegistrationResponseData>());
            
            AddConverter(new GenericConverter<ClientToBackendData>());

            AddConverter(new GenericConverter<VoidResult>());
        }

        public IMessagePackConverter GetConverter(Type t)
        {
            IMessagePackConverter converter;

            // Matching is by exact type, so a subclass of a registered type is not found.
            if (!_converters.TryGetValue(t, out converter))
            {
                throw new NoConverterException(t);
            }

            return converter;
        }

        public MessagePackConverter<T> GetConverter<T>()
        {
            // The cast holds because AddConverter only stores a MessagePackConverter<T> under
            // typeof(T).
            return (MessagePackConverter<T>)GetConverter(typeof(T));
        }

        private void AddConverter<T>(MessagePackConverter<T> converter)
        {
            // Indexer assignment means a second converter for the same T silently replaces the
            // first.
            _converters[typeof(T)] = converter;
        }

        #region INNER
        private sealed class GenericConverter<T> : MessagePackConverter<T>
        {
            #region Overrides of MessagePackConverter<T>
            public override byte[] ToBuffer(T data)
            {
                return MessagePackUtil.MessagePackSerialize(data);
            }

            public override T FromBuffer(byte[] buffer)
            {
                return MessagePackUtil.MessagePackDeserialize<T>(buffer);
            }

            #endregion
        }

        private sealed class GenericDataResultConverter<T> : MessagePackConverter<DataResult<T>>
        {
            #region Overrides of MessagePackConverter<T>

            public override byte[] ToBuffer(DataResult<T> data)
            {
                // Serializes through the overload taking the element type T, and pairs with
                // MessagePackDeserializeDataResult on the read side.
                return MessagePackUtil.MessagePackSerialize<T>(data);
            }

            public override DataResult<T> FromBuffer(byte[] buffer)
            {
                return MessagePackUtil.MessagePackDeserializeDataResult<T>(buffer);
            }
            #endregion
        }
        #endregion
    }
    public sealed class NoConverterException : Exception
    {
        public NoConverterException(Type t)
            : base(string.Format("No messagepack converter for type {0}", t))
        {
        }
    }
}
