using System;
using Comfort.Net;

namespace Comfort.Communication
{
    /// <summary>
    /// One side of an RPC link. Add puts a local handler up for the peer; Get returns a proxy for
    /// a handler the peer has registered.
    /// </summary>
    public interface ICommunicator
    {
        IConnection Connection { get; set; }
        event Action<Exception> OnError;
        T Get<T>() where T : class;
        T Get<T>(long index) where T : class;
        long Add<T>(T obj) where T : class;
        bool Remove<T>(T obj) where T : class;
        bool Remove<T>(long index) where T : class;
    }
}
