/*
 * Converts a shared colour, a value type, to a MessagePack array of four bytes and back, in R, G,
 * B, A order. Serialize always writes the array. Deserialize throws on nil, reads each byte by
 * index and passes the four values to the colour's constructor. The flag and sprite formatters in
 * this document embed this array wherever they store a colour.
 */
#pragma warning disable 219
#pragma warning disable 168
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations
{
    using System;
    using MessagePack;

    public sealed class SharedColorFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Corporations.SharedColor>
    {

        public SharedColorFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Corporations.SharedColor value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            int startOffset = offset;
            // The count of four matches the four channel writes below; Deserialize loops over the
            // stored count.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            // Channels are written in the order R, G, B, A, and Deserialize reads them back at
            // indexes 0 to 3 in the same order.
            offset += MessagePackBinary.WriteByte(ref bytes, offset, value.R);
            offset += MessagePackBinary.WriteByte(ref bytes, offset, value.G);
            offset += MessagePackBinary.WriteByte(ref bytes, offset, value.B);
            offset += MessagePackBinary.WriteByte(ref bytes, offset, value.A);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Corporations.SharedColor Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker cannot become a colour, so it raises InvalidOperationException rather
            // than returning a default.
            if (MessagePackBinary.IsNil(bytes, offset)) { throw new InvalidOperationException("typecode is null, struct not supported"); }

            var startOffset = offset;
            // A shorter array leaves the missing channels at 0; for example, a three-element array
            // gives A = 0.
            var length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;


            // Each channel defaults to 0 whenever its position is absent from the data.
            var __R__ = default(byte);
            var __G__ = default(byte);
            var __B__ = default(byte);
            var __A__ = default(byte);

            for (int i = 0; i < length; i++)
            {
                // Index 0 is red, 1 green, 2 blue and 3 alpha.
                switch (i)
                {
                    case 0:
                        __R__ = MessagePackBinary.ReadByte(bytes, offset, out readSize);
                        break;
                    case 1:
                        __G__ = MessagePackBinary.ReadByte(bytes, offset, out readSize);
                        break;
                    case 2:
                        __B__ = MessagePackBinary.ReadByte(bytes, offset, out readSize);
                        break;
                    case 3:
                        __A__ = MessagePackBinary.ReadByte(bytes, offset, out readSize);
                        break;
                    default:
                        // Indexes beyond 3 are skipped whole, so longer arrays still decode.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // Reports the bytes consumed, header included, so the enclosing sprite or flag
            // formatter can advance.
            readSize = offset - startOffset;

            // The constructor receives the four channels, and the properties are then set to the
            // same values, so the result holds exactly what was read.
            var ____result = new global::SA.Shared.Logic.Storable.Corporations.SharedColor(__R__, __G__, __B__, __A__);
            ____result.R = __R__;
            ____result.G = __G__;
            ____result.B = __B__;
            ____result.A = __A__;
            return ____result;
        }
    }

}
