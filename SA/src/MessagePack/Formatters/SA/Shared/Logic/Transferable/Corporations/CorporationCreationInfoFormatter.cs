// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Reads and writes CorporationCreationInfo as a two-element MessagePack array whose positions
    /// act as the keys: element 0 is MemberCorporationInfo and element 1 is MemberInfo. Only the
    /// position identifies a field on the wire, so the Serialize order and the case numbers in
    /// Deserialize must stay in step.
    /// </summary>
    public sealed class CorporationCreationInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Corporations.CorporationCreationInfo>
    {
        /// <summary>
        /// Returns the number of bytes written from offset. The buffer is passed by ref because the
        /// writers may swap it for a larger array. A null value is written as a single nil byte
        /// instead of an array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Corporations.CorporationCreationInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // A fixed array header is one byte and holds counts up to 15, so the count of 2 fits.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // Each nested value goes through whatever formatter the resolver returns for its type,
            // and all of its bytes form one element of this array.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo>().Serialize(ref bytes, offset, value.MemberCorporationInfo, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo>().Serialize(ref bytes, offset, value.MemberInfo, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Corporations.CorporationCreationInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker is one byte, so readSize is 1 and no object is created.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __MemberCorporationInfo__ = default(global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo);
            var __MemberInfo__ = default(global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo);

            // The loop runs over the count the sender wrote, not over 2. If trailing elements are
            // missing, those fields keep their defaults; here both would stay null. Any extra
            // elements reach the default case and are skipped whole with ReadNextBlock.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __MemberCorporationInfo__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __MemberInfo__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize becomes the total consumed since startOffset, header included, so the
            // caller can step past this whole value.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Transferable.Corporations.CorporationCreationInfo();
            ____result.MemberCorporationInfo = __MemberCorporationInfo__;
            ____result.MemberInfo = __MemberInfo__;
            return ____result;
        }
    }
}
