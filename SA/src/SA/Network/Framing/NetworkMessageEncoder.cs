/*
 * DotNetty outbound stage that serialises each INetworkMessage into a new pooled buffer with the
 * codec's Write. It then hands that buffer to the next outbound handler.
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
	public sealed class NetworkMessageEncoder : MessageToMessageEncoder<INetworkMessage>
	{
		private readonly ICodec _codec;

		public NetworkMessageEncoder(ICodec codec)
		{
			if (codec == null)
			{
				throw new ArgumentNullException(nameof(codec));
			}

			this._codec = codec;
		}


		protected override void Encode(IChannelHandlerContext context, INetworkMessage message, List<object> output)
		{
			// A new buffer for each message, taken from the channel's allocator. Once added to
			// output, it belongs to the downstream handlers.
			var buffer = context.Allocator.Buffer();
			_codec.Write(message, buffer);
			output.Add(buffer);
		}
	}
}
