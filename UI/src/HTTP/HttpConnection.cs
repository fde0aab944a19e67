/*
 * Holds one TCP connection to a host and port: callers set the public fields, call Connect, and
 * later call Dispose, which disposes the stream and then closes the client and its socket.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace HTTP
{
  /// <summary>
  /// Initiate and manage connections.
  /// </summary>
  public class HttpConnection : IDisposable
  {
    public String host;
    public Int32 port;
    public TcpClient client;
    public Stream stream;

    public HttpConnection()
    {
    }

    public void Connect()
    {
      client = new TcpClient();
      // Uses the host and port fields as they stand, so they must be set before this call.
      client.Connect(host, port);
    }

    #region IDisposable interface

    /// <summary>
    /// Closes the established connection.
    /// </summary>
    public void Dispose()
    {
      stream.Dispose();
      stream = null;

      client.Close();
      client.Client.Close();
      client = null;
    }

    #endregion
  }
}
