/*
 * Duplex pipeline handler that logs channel errors. Bind, connect, disconnect and write tasks are
 * awaited. If one faults, its exception is unwrapped, logged and rethrown as HandledException. A
 * HandledException that passes through again is logged only as a duplicate, so each failure is
 * reported in full once. Inbound exceptions are logged and not forwarded. Close errors are
 * tolerated only for NotConnected sockets.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using SA.Network.Common;
using DotNetty.Transport.Channels;
using Microsoft.Extensions.Logging;

namespace SA.Network.Handlers
{
	public sealed class ExceptionHandler : ChannelDuplexHandler
	{
		private readonly ILogger _logger;

		public ExceptionHandler(ILogger logger)
		{
			if (logger == null)
			{
				throw new ArgumentNullException(nameof(logger));
			}
			
			_logger = logger;
		}

		/// <summary>
		/// Does not call base, so the exception stops at this handler.
		/// </summary>
		public override void ExceptionCaught(IChannelHandlerContext context, Exception exception)
		{
			HandleActual(context, exception);
		}

		public override Task BindAsync(IChannelHandlerContext context, System.Net.EndPoint localAddress)
		{
			return Handle(context, base.BindAsync(context, localAddress));
		}

		public override Task ConnectAsync(IChannelHandlerContext context, System.Net.EndPoint remoteAddress, System.Net.EndPoint localAddress)
		{
			return Handle(context, base.ConnectAsync(context, remoteAddress, localAddress));
		}

		public override Task DisconnectAsync(IChannelHandlerContext context)
		{
			return Handle(context, base.DisconnectAsync(context));
		}

		/// <summary>
		/// Awaited inline rather than through Handle. This lets a NotConnected socket error be
		/// logged and swallowed, so closing a socket that is already down completes without fault.
		/// </summary>
		public override async Task CloseAsync(IChannelHandlerContext context)
		{
			try
			{
				await base.CloseAsync(context);
			}
			catch (Exception exception)
			{
				exception = GetActualException(exception);
				if (exception is SocketException socketException)
				{
					switch (socketException.SocketErrorCode)
					{
						case SocketError.NotConnected:
							LogSocketError(context, socketException);
							break;
						default:
							// Any other close error goes through Handle, which throws
							// HandledException out of this catch and faults the close task.
							Handle(context, exception);
							break;
					}
				}
				else
				{
					Handle(context, exception);
				}
			}
		}

		public override Task WriteAsync(IChannelHandlerContext context, object message)
		{
			return Handle(context, base.WriteAsync(context, message));
		}

		/// <summary>
		/// Wraps an outbound task: its result passes through unchanged, and a failure is rethrown
		/// as HandledException.
		/// </summary>
		private async Task Handle(IChannelHandlerContext context, Task task)
		{
			try
			{
				await task;
			}
			catch (Exception exception)
			{
				Handle(context, exception);
			}
		}

		/// <summary>
		/// Unwraps only one level, and only AggregateException. For example, an AggregateException
		/// holding a SocketException yields the SocketException.
		/// </summary>
		private static Exception GetActualException(Exception exception)
		{
			if (exception is AggregateException)
			{
				var inner = exception.InnerException;
				if (inner != null)
				{
					return inner;
				}
			}

			return exception;
		}

		private void Handle(IChannelHandlerContext context, Exception exception)
		{
			exception = ExceptionHandler.GetActualException(exception);

			if (exception is HandledException)
			{
				this._logger.LogException(exception, $"Duplicate HandledException for {context.Channel.RemoteAddress}: ");
			}
			else
			{
				HandleActual(context, exception);
				// Marks the exception as already logged, so handlers that see it later log it as a
				// duplicate instead of again.
				throw new HandledException(exception);
			}
		}

		private void HandleActual(IChannelHandlerContext context, Exception exception)
		{
			if (exception != null)
			{
				// The inner cause is logged first, and then the outer exception is also classified
				// below.
				if (exception is ConnectException connectException)
				{
					HandleActual(context, connectException.InnerException);
				}

				if (exception is SocketException socketException)
				{
					switch (socketException.SocketErrorCode)
					{
						// These three codes are logged as warnings; every other socket error is
						// logged as an error.
						case SocketError.ConnectionReset:
						case SocketError.TimedOut:
						case SocketError.ConnectionRefused:
							LogSocketError(context, socketException);
							break;
						default:
							this._logger.LogException(exception, $"Error for {context.Channel.RemoteAddress}: ");
							break;
					}
				}
				else if (exception is ConnectTimeoutException)
				{
					this._logger.LogWarning("Connect timeout");
				}
				else
				{
					this._logger.LogException(exception, $"Error for {context.Channel.RemoteAddress}: ");
				}
			}
		}

		private void LogSocketError(IChannelHandlerContext context, SocketException exception)
		{
			_logger.LogWarning("Error for {RemoteAddress}: socket error {SocketError}: {Message}",context.Channel.RemoteAddress,exception.SocketErrorCode.ToString(),exception.Message);
		}
	}
}
