// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Handles CorporationExtendedInfo as a three-element array: position 0 is Stats, 1 is
    /// MembersCount and 2 is Info. The positions are the keys, so reordering the Serialize calls
    /// without renumbering the cases would put fields into the wrong properties.
    /// </summary>
    public sealed class CorporationExtendedInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo>
    {
        /// <summary>
        /// Returns the bytes written from offset, and a null value becomes one nil byte. The buffer
        /// is passed by ref since a write may replace it with a larger one.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.CorporationStatsInfo>().Serialize(ref bytes, offset, value.Stats, formatterResolver);
            // Element sizes vary with the value: in MessagePack a count such as 12 fits in one
            // byte, while larger counts take more. That is why offset is advanced by each returned
            // length rather than by a fixed step.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.MembersCount, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationInfo>().Serialize(ref bytes, offset, value.Info, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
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

            var __Stats__ = default(global::SA.Shared.Logic.Transferable.Corporations.CorporationStatsInfo);
            var __MembersCount__ = default(int);
            var __Info__ = default(global::SA.Shared.Logic.Storable.Corporations.CorporationInfo);

            // Iterates the count found in the header. A two-element array leaves Info null, and a
            // one-element array also leaves MembersCount at 0. Elements past index 2 are skipped
            // by ReadNextBlock, which keeps the cursor aligned.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Stats__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.CorporationStatsInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __MembersCount__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Info__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Every case sets readSize to the bytes its element used, and this single advance
                // depends on that. A case that left it unset would reuse the previous element's
                // size.
                offset += readSize;
            }

            readSize = offset - startOffset;

            // The object is built only after every element has been read, using the parameterless
            // constructor and property setters.
            var ____result = new global::SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo();
            ____result.Stats = __Stats__;
            ____result.MembersCount = __MembersCount__;
            ____result.Info = __Info__;
            return ____result;
        }
    }
}
