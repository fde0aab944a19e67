// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Reads and writes CorporationStatsInfo as a four-element array: 0 is CorporationId, 1 is
    /// Power, 2 is Rank and 3 is RecentlyOnlinePercent. Positions are the keys, so the write order
    /// and the case numbers must match.
    /// </summary>
    public sealed class CorporationStatsInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Corporations.CorporationStatsInfo>
    {
        /// <summary>
        /// Returns the bytes written from offset, and a null value becomes a single nil byte. The
        /// buffer is passed by ref since a write may replace it.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Corporations.CorporationStatsInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Worked example starting at offset 10: the header takes 1 byte, a CorporationId of 5
            // takes 1, a Power of 1000 takes 3, a Rank of 3 takes 1 and the double takes 9. Offset
            // ends at 25 and the method returns 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.CorporationId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.Power, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Rank, formatterResolver);
            // A MessagePack double is written as float64: one marker byte plus eight data bytes,
            // whatever the value.
            offset += formatterResolver.GetFormatterWithVerify<double>().Serialize(ref bytes, offset, value.RecentlyOnlinePercent, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Corporations.CorporationStatsInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker is one byte, so readSize is 1 and the result is null.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __CorporationId__ = default(int);
            var __Power__ = default(long);
            var __Rank__ = default(int);
            var __RecentlyOnlinePercent__ = default(double);

            // Loops over the sender's count. A two-element payload leaves Rank at 0 and
            // RecentlyOnlinePercent at 0.0. A six-element payload fills all four fields and skips
            // positions 4 and 5 with ReadNextBlock.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __CorporationId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Power__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Rank__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __RecentlyOnlinePercent__ = formatterResolver.GetFormatterWithVerify<double>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Every branch has set readSize to the size of the element it handled, so this
                // advance keeps offset on the next element.
                offset += readSize;
            }

            // readSize now covers the header and every element, so the caller can move past the
            // whole value.
            readSize = offset - startOffset;

            // The object is filled through its parameterless constructor and setters only after
            // all elements are consumed.
            var ____result = new global::SA.Shared.Logic.Transferable.Corporations.CorporationStatsInfo();
            ____result.CorporationId = __CorporationId__;
            ____result.Power = __Power__;
            ____result.Rank = __Rank__;
            ____result.RecentlyOnlinePercent = __RecentlyOnlinePercent__;
            return ____result;
        }
    }
}
