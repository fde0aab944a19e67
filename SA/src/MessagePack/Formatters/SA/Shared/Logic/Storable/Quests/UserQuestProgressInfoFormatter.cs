// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Quests
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts UserQuestProgressInfo to and from a two-element MessagePack array, with AmountTotal
    /// at position 0 and AmountCompleted at position 1. Serialize and Deserialize must keep the
    /// same order, or stored data reads back with the two counts swapped.
    /// </summary>
    public sealed class UserQuestProgressInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Quests.UserQuestProgressInfo>
    {
        /// <summary>
        /// Returns the number of bytes written from offset. For AmountTotal 10 and AmountCompleted
        /// 3, that is three bytes: one array header and two single-byte positive integers.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Quests.UserQuestProgressInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null object becomes a single nil byte, which Deserialize turns back into null.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The compact fixed-array header takes one byte and holds element counts up to 15, so
            // the count of 2 fits.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.AmountTotal, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.AmountCompleted, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads the value at offset and reports in readSize how many bytes were consumed, so the
        /// caller can move on to the next value in the buffer.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Quests.UserQuestProgressInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil takes exactly one byte.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __AmountTotal__ = default(int);
            var __AmountCompleted__ = default(int);

            // Fields are matched by position, not by name. An array shorter than two elements
            // leaves the missing counts at 0, and any extra elements fall to the default case.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __AmountTotal__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __AmountCompleted__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Unknown positions are skipped whole, so the offset stays aligned with
                        // whatever follows in the buffer.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize now covers the header and every element, including skipped ones.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Storable.Quests.UserQuestProgressInfo();
            ____result.AmountTotal = __AmountTotal__;
            ____result.AmountCompleted = __AmountCompleted__;
            return ____result;
        }
    }
}
