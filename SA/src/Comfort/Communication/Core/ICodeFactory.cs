using System;
using AdvancedBinary.Core;
using Comfort.Communication.Proxies;
using Comfort.Communication.Wrappers;

namespace Comfort.Communication.Core
{
    public interface ISerializeCodeFactory
    {
        TypeSerializer CreateSerializer(Type type);
        bool IsRegisteredInterface(Type type);
    }

    public interface IDeserializeCodeFactory : ICommunicationErrorHandler
    {
        TypeDeserializer CreateDeserializer(Type type);
    }

    /// <summary>
    /// Builds, per type, what a communicator needs: serializers, deserializers, proxies for remote
    /// handlers and wrappers for local ones.
    /// </summary>
    public interface ICodeFactory : ISerializeCodeFactory, IDeserializeCodeFactory
    {
        ITypesRegistry TypesRegistry { get; }
        ProxyFactory CreateProxyFactory(Type type);
        WrapperFactory CreateWrapperFactory(Type type);
        void RegisterFactory(Type type, Func<Delegate[], object> interfaceFactory);
    }
}
