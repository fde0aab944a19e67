// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Messenger.Models
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts FindOptions to and from a positional array of Sort, Skip and Limit. The order in
    /// Serialize must match the case numbers in Deserialize.
    /// </summary>
    public sealed class FindOptionsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Messenger.Models.FindOptions>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Messenger.Models.FindOptions value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // There is no null check: the value is always written as a full three-element array,
            // never as nil.
            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.SortEnum>().Serialize(ref bytes, offset, value.Sort, formatterResolver);
            // Skip and Limit use compact integer encoding, so values 10 and 50 each take one byte
            // as positive fixints.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Skip, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Limit, formatterResolver);
            // Returns the byte count written, so the caller can advance its offset.
            return offset - startOffset;
        }

        public global::SA.Messenger.Models.FindOptions Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil is refused with InvalidOperationException rather than mapped to null.
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            var startOffset = offset;
            // Accepts fixarray, array16 or array32 headers; readSize is then the header's length.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Sort__ = default(global::SA.Messenger.Models.SortEnum);
            var __Skip__ = default(int);
            var __Limit__ = default(int);

            // The loop index doubles as the key. A two-element array leaves Limit at 0, which the
            // caller receives as an ordinary value.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Sort__ = formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.SortEnum>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Skip__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Limit__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // ReadNextBlock measures and skips a whole unknown element, nested
                        // contents included, so extra trailing positions are tolerated.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize becomes the full span from the header start to the end of the last element.
            readSize = offset - startOffset;

            // The object is filled only after the loop, from locals that start at their defaults.
            var ____result = new global::SA.Messenger.Models.FindOptions();
            ____result.Sort = __Sort__;
            ____result.Skip = __Skip__;
            ____result.Limit = __Limit__;
            return ____result;
        }
    }
}
