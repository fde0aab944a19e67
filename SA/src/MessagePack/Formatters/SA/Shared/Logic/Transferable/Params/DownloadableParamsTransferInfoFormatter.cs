// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Params
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes a DownloadableParamsTransferInfo as a four-element MessagePack array with ClassId,
    /// Timestamp, Tier and CompressedContents at indexes 0 to 3. The first three positions and
    /// types match the layout ParamsTransferInfoFormatter writes, so the two layouts differ only by
    /// the trailing byte array.
    /// </summary>
    public sealed class DownloadableParamsTransferInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Params.DownloadableParamsTransferInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Params.DownloadableParamsTransferInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count of 4 must equal the four writes below. The one-byte fixed header limits
            // this to 15 elements.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.ClassId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.Timestamp, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Tier, formatterResolver);
            // CompressedContents is handed to the byte[] formatter as it is; nothing here
            // compresses or checks it.
            offset += formatterResolver.GetFormatterWithVerify<byte[]>().Serialize(ref bytes, offset, value.CompressedContents, formatterResolver);
            // Returns the span from the header through the byte array, so the caller can advance
            // its offset.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Params.DownloadableParamsTransferInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // ReadArrayHeader's own header length lands in readSize and is added to the offset
            // before the first element is read.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __ClassId__ = default(string);
            // Timestamp starts at 0 and stays 0 if the array has fewer than two elements.
            var __Timestamp__ = default(long);
            var __Tier__ = default(string);
            var __CompressedContents__ = default(byte[]);

            // Matching is by position. Example: a three-element array in the ParamsTransferInfo
            // layout fills ClassId, Timestamp and Tier and leaves CompressedContents null. A fifth
            // or later element is skipped with ReadNextBlock.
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
                    case 3:
                        __CompressedContents__ = formatterResolver.GetFormatterWithVerify<byte[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Replaces the last element's size with the total bytes consumed from startOffset.
            readSize = offset - startOffset;

            // The result is built from the locals after the loop, so a read that throws part-way
            // never produces an object.
            var ____result = new global::SA.Shared.Logic.Transferable.Params.DownloadableParamsTransferInfo();
            ____result.ClassId = __ClassId__;
            ____result.Timestamp = __Timestamp__;
            ____result.Tier = __Tier__;
            ____result.CompressedContents = __CompressedContents__;
            return ____result;
        }
    }
}
