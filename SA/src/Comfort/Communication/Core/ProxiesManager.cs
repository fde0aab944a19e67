/*
 * Holds the proxies for remote objects of the current session, keyed by CommunicationId, and hands
 * them out by interface type and index. It also implements IRemoteCommunicator. Register creates a
 * proxy through the code factory for an id whose type the registry knows, and Unregister removes
 * and drops it. Validate closes the pipe with WrongVersion when the peer's edition or protocol
 * checksums differ. Errors go to the supplied handler.
 */
using System;
using System.Collections.Generic;
using AdvancedBinary.Core;
using Comfort.Communication.Proxies;
using Comfort.Net;

namespace Comfort.Communication.Core
{
	internal sealed class ProxiesManager : IRemoteCommunicator
	{
		private readonly IPipe _pipe;
		private readonly ICodeFactory _codeFactory;
		private readonly ICommunicationErrorHandler _errorHandler;
		private readonly Dictionary<CommunicationId, Proxy> _items = new Dictionary<CommunicationId, Proxy>();

		internal ProxiesManager(IPipe pipe, ICodeFactory codeFactory, ICommunicationErrorHandler errorHandler)
		{
			_pipe = pipe;
			_codeFactory = codeFactory;
			_errorHandler = errorHandler;
		}

		internal void Start()
		{
			// The remote communicator proxy always sits at index 0 under its registry id, which is
			// where Communicator's parameterless Get looks.
			var id = new CommunicationId(_codeFactory.TypesRegistry.Identifier(typeof(IRemoteCommunicator)), 0);
			Register(ref id, typeof(IRemoteCommunicator), null);
		}

		internal void Stop()
		{
			lock (_items)
			{
				foreach (var value in _items.Values)
					value.Drop();
				
				_items.Clear();
			}
		}

		internal T Get<T>(long index) where T : class
		{
			var registryId = _codeFactory.TypesRegistry.Identifier(typeof(T));
			if (registryId != 0)
			{
				var id = new CommunicationId(registryId, index);
				
				lock (_items)
				{
					Proxy proxy;
					if (_items.TryGetValue(id, out proxy))
					{
						// A proxy registered under the id but of a different type is treated as
						// not found.
						var t = proxy.Get as T;
						if (t != null)
						return t;
					}
				}
				
				_errorHandler.ErrorFormat("Can't find proxy for type:{0}", typeof(T));
			}
			else
				_errorHandler.ErrorFormat("Can't get RPC id for type:{0}", typeof(T));

			return null;
		}

		private void Register(ref CommunicationId id, Type type, object[] childs)
		{
			var creator = _codeFactory.CreateProxyFactory(type);
			if (creator != null)
			{
				// Proxies are constructed outside the lock. If the id turns out to be taken, the
				// new proxy object is discarded and an error is reported.
				var proxyObject = creator(ref id, 255, _pipe);
				if (proxyObject != null)
				{
					var proxy = new Proxy(proxyObject);
					lock (_items)
					{
						if (_items.ContainsKey(id))
						{
							_errorHandler.ErrorFormat("Proxy with id[{0},{1}] already registered", id.RegistryId, id.Index);
							return;
						}
						_items.Add(id, proxy);
					}
					return;
				}
			}
			
			_errorHandler.ErrorFormat("Can't register proxy for type:{0}", type);
		}


#region IRemoteCommunicator
		void IRemoteCommunicator.Validate(CommunicatorDefinition definition)
		{
			// The edition must match this exact string. Checking stops at the first mismatch,
			// after the pipe is closed.
			if (definition.Edition != "Communicator 0.0.2")
			{
				_errorHandler.Error("Invalid communicator edition");
				_pipe.Close(ErrorCode.WrongVersion);
				return;
			}

			if (definition.ProtocolCrc != _codeFactory.TypesRegistry.ProtocolCrc ||
				definition.ProtocolCheckSum != _codeFactory.TypesRegistry.ProtocolCheckSum)
			{
				_errorHandler.Error("Invalid protocol crc");
				_pipe.Close(ErrorCode.WrongVersion);
				return;
			}
		}

		void IRemoteCommunicator.Register(CommunicationId id)
		{
			var type = _codeFactory.TypesRegistry.GetType(id.RegistryId);
			if (type != null)
			{
				try
				{
					// Exceptions from proxy creation are reported instead of propagating, so one
					// bad id in an array does not stop the rest.
					Register(ref id, type, null);
				}
				catch (Exception e)
				{
					_errorHandler.Error(e);
				}
			}
			else
				_errorHandler.ErrorFormat("Can't get proxy RPC type for id:{0}", id.RegistryId);
		}

		void IRemoteCommunicator.Register(CommunicationId[] ids)
		{
			foreach (var id in ids)
				((IRemoteCommunicator)this).Register(id);
		}

		void IRemoteCommunicator.Unregister(CommunicationId id)
		{
			Proxy proxy;
			lock (_items)
			{
				// Unknown ids are ignored, and Drop runs after the lock is released.
				if (!_items.TryGetValue(id, out proxy))
					return;
				_items.Remove(id);
			}
			proxy.Drop();
		}

		void IRemoteCommunicator.Unregister(CommunicationId[] ids)
		{
			foreach (var id in ids)
				((IRemoteCommunicator)this).Unregister(id);
		}
#endregion
	}
}
