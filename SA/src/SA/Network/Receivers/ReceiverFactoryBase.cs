/*
 * Turns an object that implements typed receiver interfaces into a map from message type to an
 * untyped INetworkReceiver, and dispatches incoming messages through that map. CreateContextedMap
 * reads the object's generic interfaces by reflection. It wraps each supported one in a
 * DelegateReceiver that calls the interface's single method and turns its return value into a
 * ReceiveResult, wrapping any response through ToResponse. A DispatchingReceiver built over such a
 * map looks up each incoming message by its runtime type. A message type that is not in the map is
 * reported as not handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using SA.Network.Abstract;
using SA.Network.Messages;
using SA.Network.Receivers.Abstract;

namespace SA.Network.Receivers
{
    /// <summary>
    /// Base of the per-communication receiver factories. CreateContextedMap turns each receiver
    /// interface that an object implements into an entry message type -> INetworkReceiver.
    /// </summary>
    public abstract class ReceiverFactoryBase : IReceiverFactory
    {
        public abstract INetworkReceiver GetReceiver(Communication communication);

        /// <summary>
        /// Every interface the receiver implements is visited, including inherited ones. Single()
        /// expects each generic interface it meets to declare exactly one method of its own.
        /// Generic interfaces that are not one of the four receiver shapes are skipped. If two
        /// interfaces share a message type, the one visited later replaces the earlier entry.
        /// </summary>
        protected Dictionary<Type, INetworkReceiver> CreateContextedMap(IReceiver receiver)
        {
            var map = new Dictionary<Type, INetworkReceiver>();
            foreach (var contract in receiver.GetType().GetInterfaces().Where(i => i.IsGenericType))
            {
                // The generic arguments are read in a fixed order: arguments[0] is the message
                // type and becomes the map key, and arguments[1] is the response type for the two
                // response shapes. These locals are declared inside the loop, so each handler
                // keeps its own method and arguments.
                var definition = contract.GetGenericTypeDefinition();
                var arguments = contract.GetGenericArguments();
                var method = contract.GetMethods().Single();
                Func<INetworkMessage, Task<ReceiveResult>> handler;
                if (definition == typeof(ISyncReceiverT<>))
                    handler = message =>
                    {
                        // MethodInfo.Invoke wraps an exception thrown by the receiver in a
                        // TargetInvocationException.
                        method.Invoke(receiver, new object[] { message });
                        return Task.FromResult(ReceiveResult.Handled);
                    };
                else if (definition == typeof(IAsyncReceiverT<>))
                    handler = async message =>
                    {
                        await (Task)method.Invoke(receiver, new object[] { message });
                        return ReceiveResult.Handled;
                    };
                else if (definition == typeof(ISyncReceiverWithResponse<,>))
                    handler = message => Task.FromResult(new ReceiveResult(true, ToResponse(method.Invoke(receiver, new object[] { message }), arguments[1])));
                else if (definition == typeof(IAsyncReceiverWithResponse<,>))
                    handler = async message =>
                    {
                        var task = (Task)method.Invoke(receiver, new object[] { message });
                        await task;
                        // The concrete Task<T> type is only known at run time, so Result is read
                        // by reflection. The task has already been awaited, so reading Result does
                        // not block.
                        var value = task.GetType().GetProperty("Result").GetValue(task);
                        return new ReceiveResult(true, ToResponse(value, arguments[1]));
                    };
                else
                    continue;
                map[arguments[0]] = new DelegateReceiver(handler);
            }
            return map;
        }

        /// <summary>
        /// A response that is itself a NetworkMessageResponse goes as is; any other value goes
        /// inside a NetworkMessageResponse&lt;T&gt;.
        /// </summary>
        private static NetworkMessageResponse ToResponse(object value, Type responseType)
        {
            if (value is NetworkMessageResponse response)
                return response;
            var wrapper = (NetworkMessageResponse)Activator.CreateInstance(typeof(NetworkMessageResponse<>).MakeGenericType(responseType));
            wrapper.GetType().GetProperty("Response").SetValue(wrapper, value);
            return wrapper;
        }

        /// <summary>
        /// Adapts one reflected handler to INetworkReceiver, so a single dispatch path can serve
        /// all four receiver shapes.
        /// </summary>
        private sealed class DelegateReceiver : INetworkReceiver
        {
            private readonly Func<INetworkMessage, Task<ReceiveResult>> _handler;

            internal DelegateReceiver(Func<INetworkMessage, Task<ReceiveResult>> handler)
            {
                _handler = handler;
            }

            public Task<ReceiveResult> Receive(INetworkMessage networkMessage) => _handler(networkMessage);
        }
    }

    /// <summary>
    /// Sends each message to the receiver registered for its exact type.
    /// </summary>
    public sealed class DispatchingReceiver : INetworkReceiver
    {
        private readonly Dictionary<Type, INetworkReceiver> _map;

        public DispatchingReceiver(Dictionary<Type, INetworkReceiver> map)
        {
            _map = map;
        }

        /// <summary>
        /// The lookup uses the exact runtime type. A message whose class derives from a registered
        /// type is not matched and gets NotHandled.
        /// </summary>
        public Task<ReceiveResult> Receive(INetworkMessage networkMessage)
        {
            return _map.TryGetValue(networkMessage.GetType(), out var receiver)
                ? receiver.Receive(networkMessage)
                : Task.FromResult(ReceiveResult.NotHandled);
        }
    }
}
