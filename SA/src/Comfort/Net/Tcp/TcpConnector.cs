/*
 * Connects asynchronously to a known IP endpoint. After each failed attempt it retries on a new
 * socket of the other address family. A SocketChannel pairs one socket with its
 * SocketAsyncEventArgs, and each failure disposes the current channel and builds another. This
 * goes on until an attempt succeeds, the timeout passes or the failure count goes above five. The
 * result callback gets the connected socket, or null when the connector gives up, and the entry
 * points and the completion handler all take the same lock.
 */
using Comfort.Net.Monitoring;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace Comfort.Net.Tcp
{
    internal class TcpConnector
    {
        private readonly object _syncObject = new object();

        private SocketChannel _socketChannel;

        private IPEndPoint _endPoint;
        private TimeSpan _reconnectTimeout;
        private TimeSpan _timeout;
        private DateTime _startTime;

        private Action<Socket> _resultCallback;
        private Action _timeoutLogAction;

        /// <summary>
        /// Starts as IPv4 and is never reset, so the family left by the last retry carries into the
        /// next Connect.
        /// </summary>
        private AddressFamily _addressFamily = AddressFamily.InterNetwork;

        private bool _isDestroyed;
        /// <summary>
        /// Counts failures within the current Connect or Reconnect, each of which resets it to
        /// zero.
        /// </summary>
        private int _errorCount = 0;

        internal TcpConnector(NetClientMonitor monitor)
        {
        }

        /// <summary> Попытка асинхронно соединиться с сервером, заранее разрешенный в IP адрес </summary>
        /// <param name="endPoint"> IP адрес сервера </param>
        /// <param name="resultCallback"> Вызывается при успешном завершении или ошибки подключения </param>
        internal void Connect(IPEndPoint endPoint, TimeSpan connectTimeout, TimeSpan reconnectTimeout, Action<Socket> resultCallback)
        {
            lock (_syncObject)
            {
                _reconnectTimeout = reconnectTimeout;
                // The first attempt uses connectTimeout, and reconnectTimeout is only stored for
                // later Reconnect calls.
                Connect(endPoint, connectTimeout, resultCallback, () => { });
            }
        }

        internal void Reconnect()
        {
            lock (_syncObject)
            {
                // Reconnect reuses the endpoint and callback of the last Connect; Destroy clears
                // the endpoint, so after it Reconnect throws until Connect runs again.
                if (_endPoint == null)
                {
                    throw new Exception("raise Connect before Reconnect");
                }

                Connect(_endPoint, _reconnectTimeout, _resultCallback, () => { });
            }
        }

        internal void Destroy()
        {
            lock (_syncObject)
            {
                _isDestroyed = true;
                DestroyChannel();

                _resultCallback = null;
                _timeoutLogAction = null;
                _endPoint = null;
            }
        }

        /// <summary> Попытка асинхронно соединиться с сервером, заранее разрешенный в IP адрес </summary>
        /// <param name="endPoint"> IP адрес сервера </param>
        /// <param name="resultCallback"> Вызывается при успешном завершении или ошибки подключения </param>
        private void Connect(IPEndPoint endPoint, TimeSpan timeout, Action<Socket> resultCallback, Action timeoutLogAction)
        {
            // Only one attempt may run at a time: a live channel means the previous attempt has
            // neither succeeded nor been destroyed.
            if (_socketChannel != null)
            {
                throw new Exception("TcpConnector not stopped");
            }

            _isDestroyed = false;
            _errorCount = 0;

            _endPoint = endPoint;
            _timeout = timeout;
            // The timeout is measured from here across all retries of this call, not per attempt.
            _startTime = DateTime.UtcNow;

            _resultCallback = resultCallback;
            _timeoutLogAction = timeoutLogAction;

            CreateChannel();
            ConnectAsync();
        }

        private void ConnectAsync()
        {
            bool asyncResult;

            try
            {
                asyncResult = !_isDestroyed && _socketChannel.ConnectAsync();
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                // An exception from starting the connect counts as a failed attempt and takes the
                // same retry path.
                OnConnectFail(_socketChannel.Args);
                return;
            }

            if (asyncResult)
            {
                return;
            }
            // A false result from ConnectAsync means the connect finished synchronously and no
            // Completed event will follow, so the handler is called here.
            OnConnectComplete(null, _socketChannel.Args);
        }

        private void OnConnectComplete(object sender, SocketAsyncEventArgs args)
        {
            lock (_syncObject)
            {
                if (args.SocketError == SocketError.Success)
                {
                    // On success only the args are disposed, and the socket is detached from the
                    // channel and handed to the callback.
                    var socket = _socketChannel.Socket;
                    _socketChannel.DestroyArgs();
                    _socketChannel = null;
                    _resultCallback(socket);
                }
                else
                {
                    try
                    {
                        OnConnectFail(args);
                    }
                    catch (Exception e)
                    {
                        // Exceptions from the retry path are logged here so they do not escape the
                        // completion handler.
                        Debug.LogError(e);
                    }
                }
            }
        }

        private void OnConnectFail(SocketAsyncEventArgs args)
        {
            // On the sixth failure the callback gets null and the connector marks itself destroyed
            // and drops the channel, so the check below returns and no retry follows.
            _errorCount++;
            if (_errorCount > 5)
            {
                _resultCallback(null);
                _isDestroyed = true;
                DestroyChannel();
                _errorCount = 0;
            }

            // args.UserToken is the socket its channel was built with; if a different channel is
            // current now, this failure belongs to an older attempt and is dropped.
            if (_isDestroyed || (_socketChannel != null && !ReferenceEquals(_socketChannel.Socket, args.UserToken)))
            {
                return;
            }

            DestroyChannel();

            // A timeout of zero or less retries with no time limit. With a 10 s timeout, a failure
            // 3 s after the start retries on the other family, and one at 12 s runs the log action
            // and passes null.
            if (_timeout.Ticks <= 0 || DateTime.UtcNow - _startTime < _timeout)
            {
                SwitchAddressFamily();
                CreateChannel();
                ConnectAsync();
            }
            else
            {
                if (_timeout.Ticks > 0)
                {
                    _timeoutLogAction();
                }
                _resultCallback(null);
            }
        }

        private void CreateChannel()
        {
            _socketChannel = new SocketChannel(OnConnectComplete, _addressFamily, _endPoint);
        }

        private void DestroyChannel()
        {
            var socketChannel = _socketChannel;
            if (socketChannel != null)
            {
                socketChannel.Dispose();
                _socketChannel = null;
            }
        }

        private void SwitchAddressFamily()
        {
            switch (_addressFamily)
            {
                case AddressFamily.InterNetwork:
                    _addressFamily = AddressFamily.InterNetworkV6;
                    break;
                case AddressFamily.InterNetworkV6:
                    _addressFamily = AddressFamily.InterNetwork;
                    break;
            }
        }

        /// <summary>
        /// Owns one socket and the args used to connect it; the args' UserToken is the socket
        /// itself, which OnConnectFail uses to spot stale failures.
        /// </summary>
        private sealed class SocketChannel : IDisposable
        {
            private readonly Socket _socket;
            private readonly SocketAsyncEventArgs _args;

            public SocketChannel(
                EventHandler<SocketAsyncEventArgs> onConnectComplete,
                AddressFamily addressFamily,
                EndPoint remoteEndPoint)
            {
                UnityEngine.Debug.Log("AddressFamily " + addressFamily.ToString());

                if (onConnectComplete == null)
                    throw new ArgumentNullException("onConnectComplete");

                if (remoteEndPoint == null)
                    throw new ArgumentNullException("remoteEndPoint");

                _socket = new Socket(addressFamily, SocketType.Stream, ProtocolType.Tcp);
                _args = new SocketAsyncEventArgs
                {
                    UserToken = _socket,
                    RemoteEndPoint = remoteEndPoint
                };
                _args.Completed += onConnectComplete;
            }

            public Socket Socket
            {
                get
                {
                    return _socket;
                }
            }

            public SocketAsyncEventArgs Args
            {
                get
                {
                    return _args;
                }
            }

            public bool ConnectAsync()
            {
                return _socket.ConnectAsync(_args);
            }

            /// <summary>
            /// Dispose also closes the socket, while DestroyArgs leaves it open for the success
            /// path.
            /// </summary>
            public void Dispose()
            {
                _socket.SafeClose();
                _args.Dispose();
            }

            public void DestroyArgs()
            {
                _args.Dispose();
            }
        }
    }
}
