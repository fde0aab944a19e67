using System;
using SA.Shared.Protocol;

namespace Tests.Client
{
    /// <summary>A test's connection to the game server: it answers only the calls that the test's Get gives.</summary>
    public abstract class TestWire : IProtocolProvider
    {
        public TimeSpan Ping => TimeSpan.Zero;
        public event Action<Exception> OnError { add { } remove { } }
        public long Add<T>(T obj) where T : class => 0;
        public bool Remove<T>(T obj) where T : class => false;
        public bool Remove<T>(long index) where T : class => false;
        public T Get<T>(long index) where T : class => Get<T>();
        public abstract T Get<T>() where T : class;
    }
}
