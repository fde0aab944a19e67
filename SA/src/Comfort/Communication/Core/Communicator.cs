/*
 * Ties a connection to the proxy and wrapper managers. Setting Connection stops any current
 * session and, for a non-null value, starts a new one. Outgoing calls go through the nested Pipe,
 * which writes packets to the connection's Send. Received packets are read by a DataPacketReader
 * and handed to the wrappers manager's Parse. Failures are reported through the inherited error
 * handler rather than thrown.
 */
using AdvancedBinary.Core;
using Comfort.Communication.Proxies;
using Comfort.Communication.Wrappers;
using Comfort.Net;
using Comfort.Transceivers;

namespace Comfort.Communication.Core
{
	public sealed class Communicator : CommunicationErrorHandler, ICommunicator
	{
		private readonly Pipe _pipe;
		private readonly ProxiesManager _proxies;
		private readonly WrappersManager _wrappers;
		private readonly object _syncObject = new object();
		private IConnection _connection;
		
		internal Communicator(ICodeFactory codeFactory)
		{
			_pipe = new Pipe(this);
			_proxies = new ProxiesManager(_pipe, codeFactory, this);
			_wrappers = new WrappersManager(_pipe, codeFactory, this);
		}
		
		public IConnection Connection
		{
			set
			{
				lock(_syncObject)
				{
					// The old session is always stopped first, so assigning null just disconnects
					// and reassigning starts a fresh session.
					Stop(ErrorCode.Disconnected);
					
					if (value == null)
						return;
					
					Start(value);
				}
			}
			get
			{
				return _connection;
			}
		}

		T ICommunicator.Get<T>()
		{
			// Uses index 0, the index under which ProxiesManager.Start registers the
			// IRemoteCommunicator proxy.
			var proxy = _proxies.Get<T>(0);
			if (proxy != null)
				return proxy;
			else
			{
				RaiseCommunicationError(string.Format("Can't get proxy for type:{0}", typeof(T)));
				return null;
			}
		}
		
		T ICommunicator.Get<T>(long index)
		{
			var proxy = _proxies.Get<T>(index);
			if (proxy != null)
				return proxy;
			else
			{
				RaiseCommunicationError(string.Format("Can't get proxy for type:{0} with index:{1}", typeof(T), index));
				return null;
			}
		}

		long ICommunicator.Add<T>(T obj)
		{
			var index = _wrappers.Add(obj);
			// The wrappers manager returns -1 to mark failure, and that value is still passed back
			// to the caller.
			if (index == -1)
				RaiseCommunicationError(string.Format("Can't add object of type:{0}", typeof(T)));
			return index;
		}

		bool ICommunicator.Remove<T>(T obj)
		{
			var success = _wrappers.Remove(obj);
			if (!success)
				RaiseCommunicationError(string.Format("Can't remove object of type:{0}", typeof(T)));
			return success;
		}

		bool ICommunicator.Remove<T>(long index)
		{
			var success = _wrappers.Remove(typeof(T), index);
			if (!success)
				RaiseCommunicationError(string.Format("Can't remove object of type:{0} with index:{1}", typeof(T), index));
			return success;
		}
		
		private void Start(IConnection connection)
		{
			_connection = connection;
			_connection.ClosedEvent += Stop;

			// The pipe is opened before the managers start, and the receiver is attached last,
			// once the pipe and both managers are running.
			_pipe.Open(new Transceiver(connection.Send));

			_proxies.Start();
			_wrappers.Start(_proxies);
			_connection.Receiver = new Transceiver(new DataPacketReader(new BinaryReceiver(_wrappers.Parse)).Transceive);
		}
		
		private void Stop(ConnectionClosedEventArgs args)
		{
			Stop(args.ErrorCode);
		}

		private void Stop(ErrorCode errorCode)
		{
			// Clearing _connection before closing makes a repeated Stop, including one from
			// ClosedEvent, return early. It also makes Pipe.Close skip its own connection.Close.
			var connection = _connection;
			_connection = null;
			
			if (connection == null)
				return;

			_pipe.Close(errorCode);
			
			_wrappers.Stop();
			_proxies.Stop();

			// Unsubscribing before Close means a ClosedEvent raised by this Close does not reach
			// Stop.
			connection.ClosedEvent -= Stop;
            connection.Close(errorCode);
		}


		private sealed class Pipe : IPipe
		{
			private readonly Communicator _communicator;
			private Transceiver _transceiver;

			internal Pipe(Communicator communicator)
			{
				_communicator = communicator;
			}

			/// <summary>
			/// Follows the communicator's connection, so it becomes true as soon as Stop clears it.
			/// </summary>
			public bool Closed
			{
				get
				{
					return _communicator.Connection == null;
				}
			}

			public ICommunicationErrorHandler ErrorHandler
			{
				get
				{
					return _communicator;
				}
			}

			public void Open(Transceiver transceiver)
			{
				_transceiver = transceiver;
			}
			
			public void Close(ErrorCode errorCode)
			{
				_transceiver = null;
				var connection = _communicator.Connection;
				if (connection != null)
					connection.Close(errorCode);
			}

			System.IO.BinaryWriter IPipe.CreateWriter()
			{
				var transceiver = _transceiver;
                if (transceiver != null)
					return new DataPacketWriter(transceiver);
				
                _communicator.RaiseCommunicationError("Attempt writing to closed connection");
                return null;
			}

			CommunicationId IPipe.Add(IWrapper wrapper, bool isCallback)
			{
				return _communicator._wrappers.Add(wrapper, isCallback);
			}
		}
	}
}
