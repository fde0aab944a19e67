/*
 * Frames each outgoing buffer by writing its readable byte count, in a field of fixed width, ahead
 * of a copy of its bytes in the same output buffer.
 */
using DotNetty.Buffers;
using DotNetty.Codecs;
using DotNetty.Transport.Channels;

namespace SA.Network.Framing
{
    /// <summary>
    /// Puts the frame length (big-endian, lengthFieldLength bytes, body only) in front of each
    /// frame, writing length and body into one buffer so they always leave together.
    /// </summary>
    public sealed class LengthFieldPrependerFixed : MessageToByteEncoder<IByteBuffer>
    {
        private readonly int _lengthFieldLength;

        public LengthFieldPrependerFixed(int lengthFieldLength)
        {
            // Other widths are refused at construction, so Encode only ever sees these four.
            if (lengthFieldLength != 1 && lengthFieldLength != 2 && lengthFieldLength != 4 && lengthFieldLength != 8)
                throw new EncoderException("lengthFieldLength must be 1, 2, 4 or 8: " + lengthFieldLength);
            _lengthFieldLength = lengthFieldLength;
        }

        protected override void Encode(IChannelHandlerContext context, IByteBuffer message, IByteBuffer output)
        {
            // Only the readable bytes are counted and sent, so a buffer that is already partly
            // read sends just the rest.
            var length = message.ReadableBytes;
            switch (_lengthFieldLength)
            {
                case 1:
                    output.WriteByte(length);
                    break;
                case 2:
                    output.WriteShort(length);
                    break;
                case 4:
                    output.WriteInt(length);
                    break;
                default:
                    // Width 8 is the only case left after the constructor's check.
                    output.WriteLong(length);
                    break;
            }
            output.WriteBytes(message, message.ReaderIndex, length);
            // Advancing the reader index marks the message as fully consumed.
            message.SetReaderIndex(message.ReaderIndex + length);
        }
    }
}
