/*
 * DotNetty inbound stage that turns each incoming byte buffer into one message by calling the
 * codec's Read. It passes that message on to the next handler through the output list.
 */
using System;
using System.Collections.Generic;
using SA.Network.Common;
using SA.Network.Framing.Abstract;
using SA.Network.Messages;
using DotNetty.Buffers;
using DotNetty.Transport.Channels;
using DotNetty.Codecs;

namespace SA.Network.Framing
{
	public sealed class NetworkMessageDecoder : MessageToMessageDecoder<IByteBuffer>
	{
		private readonly ICodec _codec;

		public NetworkMessageDecoder(ICodec codec)
		{
			if (codec == null)
			{
				throw new ArgumentNullException(nameof(codec));
			}

			this._codec = codec;
		}

		/// <summary>
		/// MessageToMessageDecoder releases the input buffer after this returns. Any bytes that
		/// Read leaves unread are not decoded here.
		/// </summary>
		protected override void Decode(IChannelHandlerContext context, IByteBuffer buffer, List<object> output)
		{
			var networkMessage = this._codec.Read(buffer);
			output.Add(networkMessage);
		}
	}
}
