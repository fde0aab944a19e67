using System;
using System.Net;
using System.Net.Sockets;

namespace Comfort.Net.Tcp
{
    /// <summary>
    /// One socket with at most one pending send and one pending receive. The callbacks get the
    /// bytes moved; a failure closes the transport instead.
    /// </summary>
    public interface ITransport
    {
        TransportInfo Info { get; }
        void Open(Socket socket);
        bool CheckConnect();
        void Close();
        void Destroy();
        bool Send(ref ArraySegment<byte> segment, Action<int> callback);
        bool Receive(ref ArraySegment<byte> segment, Action<int> callback);
    }

    public sealed class TransportInfo
    {
        public string Edition;
        public IPEndPoint EndPoint;
    }
}
