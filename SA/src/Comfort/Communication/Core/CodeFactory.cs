/*
 * Caches the serializers, deserializers, proxy factories and wrapper factories for each Type used
 * by the communication layer. Each one is built on first request and the cached instance is
 * returned after that. All four dictionaries share one lock. A failed build raises an error
 * through the inherited CommunicationErrorHandler and returns null without caching anything, so
 * the next request tries again. The constructor pre-registers hand-written IRemoteCommunicator
 * factories before anything else can ask for them.
 */
using System;
using System.Collections.Generic;
using AdvancedBinary.Core;
using Comfort.Communication.Proxies;
using Comfort.Communication.Wrappers;

namespace Comfort.Communication.Core
{
	internal sealed class CodeFactory : CommunicationErrorHandler, ICodeFactory, ISerializeCodeFactory, IDeserializeCodeFactory
	{
		private readonly object _syncObject = new object();
		private readonly Dictionary<Type, TypeSerializer> _serializers = new Dictionary<Type, TypeSerializer>();
		private readonly Dictionary<Type, TypeDeserializer> _deserializers = new Dictionary<Type, TypeDeserializer>();
		private readonly Dictionary<Type, ProxyFactory> _proxyFactories = new Dictionary<Type, ProxyFactory>();
		private readonly Dictionary<Type, WrapperFactory> _wrapperFactories = new Dictionary<Type, WrapperFactory>();

		internal CodeFactory(ITypesRegistry typesRegistry)
		{
			TypesRegistry = typesRegistry;

			RegisterRemoteCommunicator();
		}

		public ITypesRegistry TypesRegistry { get; private set; }

		#region Public
		/// <summary>
		/// Shared by every CodeFactory instance. It is created on the first construction and reused
		/// after that, since CreateRemoteCommunicatorProxy is static and keeps no per-instance
		/// state.
		/// </summary>
		private static ProxyFactory _remoteCommunicatorCreator;
		/// <summary>
		/// Seeds the caches so that CreateProxyFactory and CreateWrapperFactory return these fixed
		/// IRemoteCommunicator factories instead of generating new ones. The Add calls would throw
		/// if this ran twice on one instance.
		/// </summary>
		private void RegisterRemoteCommunicator()
		{
			var interfaceType = typeof(IRemoteCommunicator);

			// The wrapper delegate below captures this registry id, so every wrapper it creates
			// carries the id known at construction.
			var id = TypesRegistry.Identifier(interfaceType);

			var wrapperFactory = new WrapperFactory(
				delegate(object obj)
				{
					return Wrapper4IRemoteCommunicator.Create(id, (IRemoteCommunicator)obj);
				}
				);
			
			if (_remoteCommunicatorCreator == null)
				_remoteCommunicatorCreator = new ProxyFactory(CreateRemoteCommunicatorProxy);
			var proxyFactory = _remoteCommunicatorCreator;

			lock (_syncObject)
			{
				_wrapperFactories.Add(interfaceType, wrapperFactory);
				_proxyFactories.Add(interfaceType, proxyFactory);
			}
		}

		/// <summary>
		/// The offset argument is accepted only to match the ProxyFactory signature and is ignored.
		/// </summary>
		private static object CreateRemoteCommunicatorProxy(ref CommunicationId id, byte offset, IPipe pipe)
		{
			return Proxy4IRemoteCommunicator.Create(ref id, pipe);
		}

		public bool IsRegisteredInterface(Type type)
		{
			// A registry identifier of 0 means the type is not registered, so only registered
			// interface types return true.
			return type.IsInterface && TypesRegistry.Identifier(type) != 0;
		}

		public TypeSerializer CreateSerializer(Type type)
		{
			lock(_syncObject)
			{
				TypeSerializer serializer;
				if (_serializers.TryGetValue(type, out serializer))
					return serializer;
				
				serializer = TypeSerializerFactory.CreateSerializer(type, this);
				if (serializer != null)
				{
					_serializers.Add(type, serializer);
					return serializer;
				}
			}
			
			// The error is reported after the lock is released, so error callbacks run without
			// holding _syncObject.
			ErrorFormat("Can't create serializer for type:{0}", type);
			return null;
		}

		public TypeDeserializer CreateDeserializer(Type type)
		{
			lock (_syncObject)
			{
				TypeDeserializer deserializer;
				if (_deserializers.TryGetValue(type, out deserializer))
				    return deserializer;
				
				deserializer = TypeDeserializerFactory.CreateDeserializer(type, this);
				if (deserializer != null)
				{
					_deserializers.Add(type, deserializer);
					return deserializer;
				}
			}
			
			ErrorFormat("Can't create deserializer for type:{0}", type);
			return null;
		}
		
		public ProxyFactory CreateProxyFactory(Type type)
		{
			lock (_syncObject)
			{
				ProxyFactory proxyFactory;
				if (_proxyFactories.TryGetValue(type, out proxyFactory))
					return proxyFactory;
				
				proxyFactory = ProxyFactoryExtension.CreateProxyFactory(type, this);
				if (proxyFactory != null)
				{
					_proxyFactories.Add(type, proxyFactory);
					return proxyFactory;
				}
			}
			
			ErrorFormat("Can't create proxy factory for type:{0}", type);
			return null;
		}

		public WrapperFactory CreateWrapperFactory(Type type)
		{
			lock (_syncObject)
			{
				WrapperFactory wrapperFactory;
				if (_wrapperFactories.TryGetValue(type, out wrapperFactory))
					return wrapperFactory;
				
				wrapperFactory = WrapperFactoryExtension.CreateWrapperFactory(type, this);
				if (wrapperFactory != null)
				{
					_wrapperFactories.Add(type, wrapperFactory);
					return wrapperFactory;
				}
			}
			
			ErrorFormat("Can't create wrapper factory for type:{0}", type);
			return null;
		}
		#endregion

		#region ICodeFactory
		void ICodeFactory.RegisterFactory(Type type, Func<Delegate[], object> interfaceFactory)
		{
			// Built outside the lock. Add throws if the type already has a proxy factory,
			// including one cached earlier by CreateProxyFactory.
			var proxyFactory = ProxyFactoryExtension.CreateProxyFactory4Interface(type, this, interfaceFactory);
			lock (_syncObject)
			{
				_proxyFactories.Add(type, proxyFactory);
			}
		}
		#endregion
	}
}
