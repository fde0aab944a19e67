/*
 * Derives a protocol's message table by reflection. It takes the public, non-abstract nested
 * message types of the given root types, adds the typed response type that each request declares,
 * and maps each type to a one-byte type code. The table is built once in the constructor and
 * exposed to the serialization classes through Types.
 */
using DotNetty.Buffers;
using SA.Network.Common;
using SA.Network.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SA.Network.Serialization
{
    public abstract class ProtocolContract
    {
        protected ProtocolContract(InternalProtocolType protocolType, params Type[] rootTypes)
        {
            // The Internal value is refused, so a subclass cannot claim that protocol type.
            if (protocolType == InternalProtocolType.Internal)
                throw new ArgumentOutOfRangeException(nameof(protocolType));

            if (rootTypes == null)
                throw new ArgumentNullException(nameof(rootTypes));

            ProtocolType = protocolType;
            // Sorting by full name makes the codes independent of reflection order, and numbering
            // starts at 1. With types A.Login and A.Ping, Login gets 1 and Ping gets 2; adding
            // A.Move gives Move 2 and Ping 3. Distinct keeps a single entry for a response type
            // shared by several requests.
            Types = GetNestedTypes(rootTypes)
                         .Distinct()
                         .OrderBy(t => t.FullName)
                         .Select((t, i) =>
                         {
                             if (i > TypeCode.MaxValue)
                                 throw new NetworkException($"Message type count > {TypeCode.MaxValue}");

                             return new TypeCodeTuple(t, new TypeCode((byte)(i + 1)));
                         })
                         .ToList();
        }

        public InternalProtocolType ProtocolType { get; }


        internal IReadOnlyList<TypeCodeTuple> Types { get; }


        private static IEnumerable<Type> GetNestedTypes(params Type[] rootTypes)
        {
            var messageTypes = rootTypes
                               .SelectMany(rt => rt.GetNestedTypes(BindingFlags.Public))
                               .Where(t => typeof(INetworkMessage).IsAssignableFrom(t) && !t.IsAbstract)
                               .SelectMany(SelectMessageAndResponse);
            return messageTypes;
        }

        private static IEnumerable<Type> SelectMessageAndResponse(Type messageType)
        {
            yield return messageType;

            // SingleOrDefault throws if a type implements INetworkMessageWithResponse<> with more
            // than one argument. If it implements none, the result is null and only the message
            // itself is yielded.
            var responseType = messageType
                                .GetInterfaces()
                                .Where(t => t.IsGenericType
                                         && t.GetGenericTypeDefinition() == typeof(INetworkMessageWithResponse<>))
                                .Select(t => typeof(NetworkMessageResponse<>).MakeGenericType(t.GetGenericArguments()[0]))
                                .SingleOrDefault();

            if (responseType != null)
                yield return responseType;
        }
    }
}
