/*
 * Carries bytes over one connected socket with at most one send and one receive pending, and
 * reports each byte count through a callback. Each direction keeps a reusable SocketAsyncEventArgs
 * whose UserToken, together with the stored callback, marks an operation as in flight. Both are
 * set under the lock when the operation starts and cleared before its callback runs. Any failure,
 * or a receive of zero bytes, leads to Close, which closes the socket and calls the closed
 * callback if nothing is in flight. Until Open stores a socket, Send and Receive return false.
 */
using Comfort.Errors;
using Comfort.Net.Monitoring;
using System;
using System.Net.Sockets;

namespace Comfort.Net.Tcp
{
    internal sealed class TcpTransport : ITransport
    {
        private readonly Action _closedCallback;

        private readonly SocketAsyncEventArgs _sendArgs = new SocketAsyncEventArgs();
        private readonly SocketAsyncEventArgs _receiveArgs = new SocketAsyncEventArgs();

        /// <summary>
        /// Info reports this edition string and, after Open, the socket's remote endpoint.
        /// </summary>
        private TransportInfo _info = new TransportInfo() { Edition = "Tcp.E" };
        private Socket _socket;

        private Action<int> _sendCallback;
        private Action<int> _receiveCallback;

        internal TcpTransport(Action closedCallback)
        {
            _closedCallback = closedCallback;

            _sendArgs.Completed += OnSendCompleted;
            _receiveArgs.Completed += OnReceiveCompleted;
        }

        public TransportInfo Info
        {
            get
            {
                return _info;
            }
        }

        public void Open(Socket socket)
        {
            lock (this)
            {
                // A transport that still holds a socket, a pending callback or an in-flight args
                // object refuses the open and reports a forced reconnect instead.
                if (_socket != null || _sendCallback != null || _receiveCallback != null)
                {
                    ErrorsReceiver.Instance.OnForceReconnect(nameof(TcpTransport), "Transport already opened");
                    return;
                }

                if (_sendArgs.UserToken != null || _receiveArgs.UserToken != null)
                {
                    ErrorsReceiver.Instance.OnForceReconnect(nameof(TcpTransport), "Transport destroyed");
                    return;
                }

                _socket = socket;
                _info.EndPoint = socket.RemoteEndPoint as System.Net.IPEndPoint;
            }
        }

        public bool CheckConnect()
        {
            lock (this)
            {
                var connected = false;
                try
                {
                    // Poll with a one-microsecond wait and SelectRead is true when data is waiting
                    // or the connection has closed. So the socket counts as alive if nothing is
                    // readable or bytes are actually available. Any exception, such as polling
                    // after the socket is gone, leaves the result false and closes the transport.
                    connected = !_socket.Poll(1, SelectMode.SelectRead) || _socket.Available != 0;
                }
                catch (Exception)
                {

                }

                if (!connected)
                {
                    Close();
                }

                return connected;
            }
        }

        public void Close()
        {
            lock (this)
            {
                _socket.SafeClose();
                _socket = null;

                // While a send or receive is still marked in flight, the closed callback is held
                // back. The failing completion of that operation clears its marker and calls Close
                // again, and that call then reaches the callback.
                if (_sendArgs.UserToken != null || _receiveArgs.UserToken != null)
                {
                    return;
                }
            }

            // Called after the lock is released, so the lock is not held while the handler runs.
            _closedCallback();
        }

        /// <summary>
        /// Unlike Close, this drops both callbacks and never calls the closed callback, so a
        /// completion that arrives later finds no callback and returns.
        /// </summary>
        public void Destroy()
        {
            lock (this)
            {
                _sendCallback = null;
                _receiveCallback = null;
                _socket.SafeClose();
                _socket = null;
            }
        }

        public bool Send(ref ArraySegment<byte> segment, Action<int> callback)
        {
            lock (this)
            {
                if (_socket == null)
                {
                    return false;
                }

                // A second send while one is pending is refused and reported as a forced
                // reconnect.
                if (_sendCallback != null || _sendArgs.UserToken != null)
                {
                    ErrorsReceiver.Instance.OnForceReconnect(nameof(TcpTransport), "Internal error: Can't send");
                    return false;
                }

                _sendCallback = callback;
                _sendArgs.UserToken = _socket;
            }

            // The buffer is set and the send started after the lock is released, and the token
            // claimed above keeps other sends out meanwhile.
            _sendArgs.SetBuffer(segment.Array, segment.Offset, segment.Count);
            return Send();
        }

        private bool Send()
        {
            bool asyncResult;
            try
            {
                asyncResult = _socket.SendAsync(_sendArgs);
            }
            catch (Exception)
            {
                // If starting the send throws, the slot is freed before Close so this operation
                // does not hold back the closed callback.
                lock (this)
                {
                    _sendCallback = null;
                    _sendArgs.UserToken = null;
                }
                Close();
                return false;
            }
            // A false result means the send finished synchronously and no Completed event will
            // follow, so the handler is called here.
            if (!asyncResult)
            {
                OnSendCompleted(null, _sendArgs);
            }

            return true;
        }

        private void OnSendCompleted(object obj, SocketAsyncEventArgs args)
        {
            var error = args.SocketError;
            var size = args.BytesTransferred;
            Action<int> callback;

            lock (this)
            {
                if (_sendCallback == null)
                {
                    return;
                }

                // State is cleared before the callback runs, so the callback may start the next
                // send at once.
                callback = _sendCallback;
                _sendCallback = null;
                _sendArgs.UserToken = null;
            }

            if (error == SocketError.Success)
            {
                callback(size);
            }
            else
            {
                Close();
            }
        }

        public bool Receive(ref ArraySegment<byte> segment, Action<int> callback)
        {
            lock (this)
            {
                if (_socket == null)
                {
                    return false;
                }

                if (_receiveCallback != null || _receiveArgs.UserToken != null)
                {
                    ErrorsReceiver.Instance.OnForceReconnect(nameof(TcpTransport), "Internal error: Can't receive");
                    return false;
                }

                _receiveCallback = callback;
                _receiveArgs.UserToken = _socket;
            }

            _receiveArgs.SetBuffer(segment.Array, segment.Offset, segment.Count);
            return Receive();
        }

        private bool Receive()
        {
            bool asyncResult;
            try
            {
                asyncResult = _socket.ReceiveAsync(_receiveArgs);
            }
            catch (Exception)
            {
                lock (this)
                {
                    _receiveCallback = null;
                    _receiveArgs.UserToken = null;
                }
                Close();
                return false;
            }
            if (!asyncResult)
            {
                OnReceiveCompleted(null, _receiveArgs);
            }

            return true;
        }

        private void OnReceiveCompleted(object obj, SocketAsyncEventArgs args)
        {
            var error = args.SocketError;
            var size = args.BytesTransferred;
            Action<int> callback;

            lock (this)
            {
                if (_receiveCallback == null)
                {
                    return;
                }

                callback = _receiveCallback;
                _receiveCallback = null;
                _receiveArgs.UserToken = null;
            }

            // Zero bytes on a successful receive means the remote side closed the stream, so it
            // closes the transport just as an error does.
            if (error == SocketError.Success && size > 0)
            {
                callback(size);
            }
            else
            {
                Close();
            }
        }
    }
}
