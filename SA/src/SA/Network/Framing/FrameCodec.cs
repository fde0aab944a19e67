/*
 * Encodes network messages into a byte buffer behind a one-byte frame tag, and decodes them back.
 * Write tags pings with 0 and no further bytes. It tags request and response wrappers with 2 and
 * 3, then writes an 8-byte response id and the inner message through the data codec. Any other
 * message gets tag 1 and only the data codec payload. Bare request or response messages are
 * rejected, so they must be wrapped first. Read reads the tag and sends the rest to the ping codec
 * or the data codec, or rebuilds a new wrapper.
 */
using System;
using SA.Network.Common;
using SA.Network.Framing.Abstract;
using SA.Network.Handlers.Heartbeat;
using SA.Network.Messages;
using DotNetty.Buffers;

namespace SA.Network.Framing
{
	public sealed class FrameCodec : IFrameCodec
	{
		readonly PingMessageCodec _pingMessageCodec;
		readonly IDataCodec _dataCodec;

		public FrameCodec(IDataCodec codec)
		{
			// A null data codec fails here rather than on the first non-ping frame.
			if (codec == null)
			{
				throw new ArgumentNullException(nameof(codec));
			}

			this._pingMessageCodec = new PingMessageCodec();
			this._dataCodec = codec;
		}

		public void Write(INetworkMessage networkMessage, IByteBuffer buffer)
		{
			// Case order matters: a message that matches an earlier pattern never reaches a later
			// one, so pings are tagged 0 whatever else they implement.
			switch (networkMessage)
			{
				case PingMessage _:
					buffer.WriteByte(0);
					return;
				case INetworkMessageWithResponse _:
					throw new NetworkException($"{nameof(INetworkMessageWithResponse)} must be wrapped");
				case NetworkMessageResponse _:
					throw new NetworkException($"{nameof(NetworkMessageResponse)} must be wrapped");
				case NetworkMessageWithResponseWrapper requestWrapper:
					buffer.WriteByte(2);
					this.WriteResponseWrapper(buffer, requestWrapper);
					break;
				case NetworkMessageResponseWrapper responseWrapper:
					buffer.WriteByte(3);
					this.WriteResponseWrapper(buffer, responseWrapper);
					break;
				// Tag 1 covers every message type not matched above, so a new wrapper type needs
				// its own case before this one.
				default:
					buffer.WriteByte(1);
					this._dataCodec.Write(networkMessage, buffer);
					break;
			}
		}

		/// <summary>
		/// Shared by both wrapper kinds, giving the layout: tag, then response id, then the wrapped
		/// message.
		/// </summary>
		private void WriteResponseWrapper<T>(IByteBuffer buffer, ResponseWrapper<T> responseWrapper) where T : INetworkMessage
		{
			buffer.WriteLong(responseWrapper.ResponseId);
			this._dataCodec.Write(responseWrapper.Message, buffer);
		}

		public INetworkMessage Read(IByteBuffer buffer)
		{
			// An empty buffer is rejected before the tag byte is read.
			if (buffer.ReadableBytes < 1)
			{
				throw new NetworkException($"Not enough readable bytes for buffer");
			}

			buffer.MarkReaderIndex();
			byte messageType = buffer.ReadByte();
			INetworkMessage networkMessage;
			switch (messageType)
			{
				case 0:
					networkMessage = this._pingMessageCodec.Read(buffer);
					// A null result is only logged; Read still returns null to the caller.
					CheckNull(networkMessage, messageType);
					break;
				case 1:
					networkMessage = this._dataCodec.Read(buffer);
					CheckNull(networkMessage, messageType);
					break;
				case 2:
					ReadWrapper(new NetworkMessageWithResponseWrapper(), buffer, messageType, out networkMessage);
					break;
				case 3:
					ReadWrapper(new NetworkMessageResponseWrapper(), buffer, messageType, out networkMessage);
					break;
				// Tags 4 to 255 have no handler; the tag byte has already been consumed when this
				// throws.
				default:
					throw new NetworkException($"Unsupported frame type: {messageType}");
			}

			return networkMessage;
		}

		private void ReadWrapper<T>(ResponseWrapper<T> wrapper, IByteBuffer buffer, byte messageType, out INetworkMessage networkMessage) where T : INetworkMessage
		{
			// Reads the 8-byte id written by WriteLong in WriteResponseWrapper, so both sides must
			// keep the same order.
			long responseId = buffer.ReadLong();
			var message = this._dataCodec.Read(buffer);
			CheckNull(message, messageType);
			// If the data codec returns a message that is not T, this cast throws
			// InvalidCastException.
			wrapper.Setup((T)message, responseId);
			networkMessage = wrapper;
		}

		private static void CheckNull(INetworkMessage message, byte messageType)
		{
			if (message == null)
			{
				Logging.LoggerNetwork.Instance.WriteError($"Null message on deserialization for {messageType}");
			}
		}
	}
}
