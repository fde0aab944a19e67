/*
 * Tracks local objects exposed to a remote side, keyed by CommunicationId, and sends incoming
 * messages to their wrappers. Objects added by type start at index 0 and are announced to the
 * remote communicator once it is set. Wrappers added during serialization take indices from
 * _indexer and are not announced. Start validates the protocol, registers ids already held and
 * then publishes _remoteCommunicator; Stop clears it, drops every wrapper and empties the table.
 * Parse reads id and payload pairs and removes callback entries when they are first used.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Comfort.Common;
using Comfort.Communication.Proxies;
using Comfort.Communication.Wrappers;
using CommunicatorDefinition = Comfort.Communication.Core.CommunicatorDefinition;
#pragma warning disable 1591, 0219, 0414

namespace Comfort.Communication.Core
{
    internal sealed class WrappersManager
    {
        /// <summary>
        /// Every read and write of this table happens inside lock(_items).
        /// </summary>
        private readonly Dictionary<CommunicationId, Item> _items = new Dictionary<CommunicationId, Item>();
        /// <summary>
        /// Supplies new indices through Increment for serialized wrappers and for retries after an
        /// id collision.
        /// </summary>
        private readonly Indexer _indexer = new Indexer();

        private readonly IPipe _pipe;
        private readonly ICodeFactory _codeFactory;
        private readonly ICommunicationErrorHandler _errorHandler;
        /// <summary>
        /// Null before Start and after Stop. Methods copy it to a local before use, so a concurrent
        /// Stop cannot null it between the check and the call.
        /// </summary>
        private IRemoteCommunicator _remoteCommunicator;

        internal WrappersManager(IPipe pipe, ICodeFactory codeFactory, ICommunicationErrorHandler errorHandler)
        {
            _pipe = pipe;
            _codeFactory = codeFactory;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Validate runs before any registration. Existing ids are then sent in one batch, and the
        /// proxies object is added under IRemoteCommunicator. That Add does not announce itself,
        /// because the field is still null until the last line.
        /// </summary>
        internal void Start(ProxiesManager proxies)
        {
            IRemoteCommunicator remoteCommunicator = proxies.Get<IRemoteCommunicator>(0L);

            CommunicatorDefinition definition = new CommunicatorDefinition()
            {
                Edition = "Communicator 0.0.2",
                ProtocolCrc = _codeFactory.TypesRegistry.ProtocolCrc,
                ProtocolCheckSum = _codeFactory.TypesRegistry.ProtocolCheckSum,
            };
            remoteCommunicator.Validate(definition);

            CommunicationId[] ids;
            // The keys are copied under the lock so the remote Register call runs outside it.
            lock (_items)
                ids = _items.Keys.ToArray();
            if (ids.Any())
                remoteCommunicator.Register(ids);

            Add<IRemoteCommunicator>(proxies);

            _remoteCommunicator = remoteCommunicator;
        }

        internal void Stop()
        {
            // Cleared first so Add and Remove stop notifying the remote side while the table is
            // torn down.
            _remoteCommunicator = null;
            lock (_items)
            {
                foreach (Item item in _items.Values)
                    item.Wrapper.Drop();
                _items.Clear();
            }
        }

        // --------------------------------------------------------

        internal long Add<T>(T obj)
        {
            // Returns the index used, or -1 on failure. It starts at 0, but if (RegistryId, 0) is
            // already taken Insert moves to a fresh index, so the result can be nonzero.
            WrapperFactory wrapperFactory = _codeFactory.CreateWrapperFactory(typeof(T));
            if (wrapperFactory != null)
            {
                IWrapper wrapper = wrapperFactory(obj);
                if (wrapper != null)
                {
                    CommunicationId id = new CommunicationId(wrapper.RegistryId, 0L);
                    Item item = new Item() { Wrapper = wrapper, IsCallback = false };
                    Insert(ref id, item);

                    IRemoteCommunicator remoteCommunicator = _remoteCommunicator;
                    if (remoteCommunicator != null)
                        remoteCommunicator.Register(id);

                    return id.Index;
                }
            }
            _errorHandler.ErrorFormat("Can't add wrapper for RPC type:{0}", typeof(T));
            return -1L;
        }

        internal CommunicationId Add(IWrapper wrapper, bool isCallback)
        {
            // The caller writes the returned id to the stream; the remote side is never told of it
            // through Register.
            CommunicationId id = new CommunicationId(wrapper.RegistryId, _indexer.Increment());
            Item item = new Item() { Wrapper = wrapper, IsCallback = isCallback };
            Insert(ref id, item);
            return id;
        }

        private sealed class Item
        {
            internal IWrapper Wrapper;
            internal bool IsCallback;
        }

        /// <summary>
        /// id is passed by ref so the caller sees any replacement. If (R,0) exists, the loop tries
        /// (R, Increment()) until it finds a free key.
        /// </summary>
        private void Insert(ref CommunicationId id, Item item)
        {
            lock (_items)
            {
                while (_items.ContainsKey(id))
                    id = new CommunicationId(id.RegistryId, _indexer.Increment());

                _items.Add(id, item);
            }
        }

        // --------------------------------------------------------

        internal bool Remove<T>(T obj) where T : class
        {
            bool hasRemoved = false;

            // Only index 0 is looked up, so an object that Insert moved to another index is not
            // found here.
            long registryId = _codeFactory.TypesRegistry.Identifier(obj);
            if (registryId != 0)
            {
                CommunicationId id = new CommunicationId(registryId, 0L);
                hasRemoved = Remove(ref id);
            }

            if (hasRemoved == false)
                _errorHandler.ErrorFormat("Can't remove wrapper for unregistered RPC type:{0}", typeof(T));

            return hasRemoved;
        }

        internal bool Remove(Type type, long index)
        {
            bool hasRemoved = false;

            long registryId = _codeFactory.TypesRegistry.Identifier(type);
            if (registryId != 0)
            {
                CommunicationId id = new CommunicationId(registryId, index);
                hasRemoved = Remove(ref id);
            }

            if (hasRemoved == false)
                _errorHandler.ErrorFormat("Can't remove wrapper for type:{0}, index:" + index, type);

            return hasRemoved;
        }

        /// <summary>
        /// Unregister is sent only when an entry was actually removed.
        /// </summary>
        private bool Remove(ref CommunicationId id)
        {
            bool hasRemoved;
            lock (_items)
                hasRemoved = _items.Remove(id);

            if (hasRemoved)
            {
                IRemoteCommunicator remoteCommunicator = _remoteCommunicator;
                if (remoteCommunicator != null)
                    remoteCommunicator.Unregister(id);
            }
            return hasRemoved;
        }

        // --------------------------------------------------------

        internal void Parse(BinaryReader reader)
        {
            // Each message is a CommunicationId followed by a payload that the wrapper consumes.
            // The loop stops at stream end, on a closed pipe, an unreadable id or a failed parse,
            // and leaves any remaining bytes unread.
            while (reader.BaseStream.Position != reader.BaseStream.Length)
            {
                if (_pipe.Closed) break;

                CommunicationId id;
                try
                {
                    id = CommunicationId.Deserialize(reader);
                }
                catch (System.Exception exception)
                {
                    _errorHandler.Error(exception);
                    break;
                }

                if (!Parse(reader, ref id))
                    break;
            }
        }

        private bool Parse(BinaryReader reader, ref CommunicationId id)
        {
            Item item;
            lock (_items)
            {
                // Callback entries are removed on lookup, so each one answers a single message;
                // other entries stay.
                if (_items.TryGetValue(id, out item) && item.IsCallback)
                    _items.Remove(id);
            }

            if (item == null)
            {
                _errorHandler.ErrorFormat("Can't get wrapper for RegistryId:{0}, index:{1}", id.RegistryId, id.Index);
                return false;
            }

            try
            {
                item.Wrapper.Parse(reader, _pipe);
            }
            catch (CommunicationException)
            {
                return false;
            }
            catch (System.Exception exception)
            {
                _errorHandler.Error(exception);
                return false;
            }
            return true;
        }
    }
}
