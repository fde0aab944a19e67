/*
 * Converts a shared corporation sprite, a value type, to a three-element MessagePack array and
 * back: an X offset byte, a Y offset byte and a colour. The colour is encoded by the resolver's
 * colour formatter as a nested four-byte array. Deserialize throws on nil, reads by index and
 * passes the values to the sprite's constructor. The flag formatter stores two of these sprites,
 * as its foreground and its background.
 */
#pragma warning disable 219
#pragma warning disable 168
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations
{
    using System;
    using MessagePack;

    public sealed class SharedCorporationSpriteFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Corporations.SharedCorporationSprite>
    {

        public SharedCorporationSpriteFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Corporations.SharedCorporationSprite value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            int startOffset = offset;
            // Three elements follow; the count must change together with the writes below and the
            // cases in Deserialize.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // OffsetX and OffsetY are single bytes, so each holds a value from 0 to 255.
            offset += MessagePackBinary.WriteByte(ref bytes, offset, value.OffsetX);
            offset += MessagePackBinary.WriteByte(ref bytes, offset, value.OffsetY);
            // The colour is written as its own nested array, and its size is added to the offset
            // like any other element.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.SharedColor>().Serialize(ref bytes, offset, value.Color, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Corporations.SharedCorporationSprite Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker cannot become a sprite, so it raises InvalidOperationException.
            if (MessagePackBinary.IsNil(bytes, offset)) { throw new InvalidOperationException("typecode is null, struct not supported"); }

            var startOffset = offset;
            // The stored count drives the loop, so a two-element array leaves the colour at its
            // default.
            var length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;


            // The defaults cover any position that the data does not contain.
            var __OffsetX__ = default(byte);
            var __OffsetY__ = default(byte);
            var __Color__ = default(global::SA.Shared.Logic.Storable.Corporations.SharedColor);

            for (int i = 0; i < length; i++)
            {
                // Index 0 is the X offset, 1 the Y offset and 2 the colour.
                switch (i)
                {
                    case 0:
                        __OffsetX__ = MessagePackBinary.ReadByte(bytes, offset, out readSize);
                        break;
                    case 1:
                        __OffsetY__ = MessagePackBinary.ReadByte(bytes, offset, out readSize);
                        break;
                    case 2:
                        __Color__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.SharedColor>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Extra elements are skipped whole so that the offset stays aligned.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // The total spans the header, both offsets and the nested colour array.
            readSize = offset - startOffset;

            // The constructor receives the decoded values, and the properties are then set to the
            // same values, so the result matches what was read.
            var ____result = new global::SA.Shared.Logic.Storable.Corporations.SharedCorporationSprite(__OffsetX__, __OffsetY__, __Color__);
            ____result.OffsetX = __OffsetX__;
            ____result.OffsetY = __OffsetY__;
            ____result.Color = __Color__;
            return ____result;
        }
    }

}
