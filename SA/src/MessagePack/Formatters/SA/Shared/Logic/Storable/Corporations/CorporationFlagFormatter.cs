/*
 * Converts a corporation flag, a value type, to a three-element MessagePack array and back: a
 * shared colour at position 0, then a foreground sprite and a background sprite. Each part is
 * encoded by the resolver's formatter for its type; those formatters are the colour and sprite
 * formatters below in this document, which likewise write fixed arrays and reject nil. Deserialize
 * reads the parts by index and passes them to the flag's constructor.
 */
#pragma warning disable 219
#pragma warning disable 168
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations
{
    using System;
    using MessagePack;

    public sealed class CorporationFlagFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Corporations.CorporationFlag>
    {

        public CorporationFlagFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Corporations.CorporationFlag value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            int startOffset = offset;
            // Three elements follow the header; the count must change together with the writes
            // below and the cases in Deserialize.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // Each part is itself encoded as an array, so the flag is a nested array: a colour of
            // four bytes and two sprites that each hold two bytes and a colour.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.SharedColor>().Serialize(ref bytes, offset, value.Color, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.SharedCorporationSprite>().Serialize(ref bytes, offset, value.Foreground, formatterResolver);
            // Foreground and Background share a type and differ only by position, 1 and 2.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.SharedCorporationSprite>().Serialize(ref bytes, offset, value.Background, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Corporations.CorporationFlag Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker cannot become a flag, so it raises InvalidOperationException; the edit
            // model formatter therefore needs an array at the flag's position.
            if (MessagePackBinary.IsNil(bytes, offset)) { throw new InvalidOperationException("typecode is null, struct not supported"); }

            var startOffset = offset;
            // The element count comes from the data, so a shorter array leaves the later sprites
            // at their defaults.
            var length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;


            // The defaults are used for any part that the data does not contain.
            var __Color__ = default(global::SA.Shared.Logic.Storable.Corporations.SharedColor);
            var __Foreground__ = default(global::SA.Shared.Logic.Storable.Corporations.SharedCorporationSprite);
            var __Background__ = default(global::SA.Shared.Logic.Storable.Corporations.SharedCorporationSprite);

            for (int i = 0; i < length; i++)
            {
                // Index 0 is the colour, 1 the foreground and 2 the background; each nested read
                // reports its full size through readSize.
                switch (i)
                {
                    case 0:
                        __Color__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.SharedColor>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Foreground__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.SharedCorporationSprite>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Background__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.SharedCorporationSprite>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Indexes beyond 2 are skipped whole, which keeps the offset aligned.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // The reported size spans the header and all nested arrays, so the caller lands just
            // past the whole flag.
            readSize = offset - startOffset;

            // The constructor receives the decoded parts, and the properties are then assigned the
            // same values, so the result holds exactly what was read.
            var ____result = new global::SA.Shared.Logic.Storable.Corporations.CorporationFlag(__Color__, __Foreground__, __Background__);
            ____result.Color = __Color__;
            ____result.Foreground = __Foreground__;
            ____result.Background = __Background__;
            return ____result;
        }
    }

}
