// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Uses the same positional array layout with four elements: Name, Tag, TimeJoined and TimeLeft
    /// at indices 0 to 3. Serialize and the switch in Deserialize must keep that order, or
    /// previously stored data loads into the wrong fields.
    /// </summary>
    public sealed class HistoricalCorporationInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Corporations.HistoricalCorporationInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Corporations.HistoricalCorporationInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header count 4 must match the four values written after it.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Name, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Tag, formatterResolver);
            // TimeJoined at index 2 and TimeLeft at index 3 use the resolver's DateTime formatter,
            // the same one the matching cases in Deserialize ask for.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeJoined, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeLeft, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Corporations.HistoricalCorporationInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // A stream written with fewer elements is accepted. For example, a two-element array
            // fills only Name and Tag.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Name__ = default(string);
            var __Tag__ = default(string);
            // Time fields that are missing from the data stay at default(DateTime), which is
            // DateTime.MinValue.
            var __TimeJoined__ = default(global::System.DateTime);
            var __TimeLeft__ = default(global::System.DateTime);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Tag__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __TimeJoined__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __TimeLeft__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // Elements past index 3 are skipped whole, so a longer array does not break
                    // the read.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Covers the header and every element, skipped ones included, so the caller lands just
            // past this object.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Storable.Corporations.HistoricalCorporationInfo();
            ____result.Name = __Name__;
            ____result.Tag = __Tag__;
            ____result.TimeJoined = __TimeJoined__;
            ____result.TimeLeft = __TimeLeft__;
            return ____result;
        }
    }
}
