/*
 * Adapts a Comfort ICommunicator to IProtocolProvider by forwarding each call unchanged.
 * Subscribing to OnError subscribes directly to the communicator's event, so handlers are held by
 * the communicator, not by this class.
 */
namespace SA.Shared.Protocol {
    using Comfort.Communication;
    using System;
    using System.Collections.Generic;

    public class ComfortProtocolProvider : IProtocolProvider {
        public ComfortProtocolProvider(ICommunicator communicator) {
            _communicator = communicator;
        }

        public long Add<T>(T obj) where T : class {
            return _communicator.Add(obj);
        }

        public bool Remove<T>(T obj) where T : class {
            return _communicator.Remove(obj);
        }

        public bool Remove<T>(long index) where T : class {
            return _communicator.Remove<T>(index);
        }

        public T Get<T>() where T : class {
            return _communicator.Get<T>();
        }

        public T Get<T>(long index) where T : class {
            return _communicator.Get<T>(index);
        }

        public TimeSpan Ping {
            // Reports a zero TimeSpan when there is no connection, instead of throwing.
            get { return _communicator.Connection?.Ping ?? new TimeSpan();  }
        }

        public event Action<Exception> OnError {
            add { _communicator.OnError += value; }
            remove { _communicator.OnError -= value; }
        }

        private readonly Comfort.Communication.ICommunicator _communicator;
    }
}
