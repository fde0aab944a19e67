// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Params
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes a ParamsTransferInfo as a three-element MessagePack array: ClassId at index 0,
    /// Timestamp as a long at index 1 and Tier at index 2.
    /// </summary>
    public sealed class ParamsTransferInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Params.ParamsTransferInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Params.ParamsTransferInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null value becomes one nil byte, and Deserialize turns that byte back into null
            // with readSize 1.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count of 3 must match the three writes below, and their order must match the
            // case indexes in Deserialize.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.ClassId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.Timestamp, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Tier, formatterResolver);
            // Example: one header byte plus encodings of a, b and c bytes for the three fields
            // returns 1 + a + b + c.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Params.ParamsTransferInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The element count comes from the data, not from this class, so it may be larger or
            // smaller than 3.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __ClassId__ = default(string);
            var __Timestamp__ = default(long);
            var __Tier__ = default(string);

            // The position is the key. Example: a four-element array in the
            // DownloadableParamsTransferInfo layout fills all three locals and skips index 3 with
            // ReadNextBlock. A one-element array sets only ClassId and leaves Timestamp at 0 and
            // Tier null.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __ClassId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Timestamp__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Tier__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // This covers the header and every element, so an enclosing reader resumes right after
            // this value.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Transferable.Params.ParamsTransferInfo();
            ____result.ClassId = __ClassId__;
            ____result.Timestamp = __Timestamp__;
            ____result.Tier = __Tier__;
            return ____result;
        }
    }
}
