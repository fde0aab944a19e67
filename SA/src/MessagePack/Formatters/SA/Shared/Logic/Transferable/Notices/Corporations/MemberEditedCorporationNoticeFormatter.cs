// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    public sealed class MemberEditedCorporationNoticeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberEditedCorporationNotice>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberEditedCorporationNotice value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header declares 2 elements. Adding a value without raising this count would give
            // readers an array with an extra element they do not count.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // GetFormatterWithVerify throws if the resolver has no formatter for
            // MemberCorporationInfo, so serializing fails at this call rather than writing partial
            // data silently.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo>().Serialize(ref bytes, offset, value.Info, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.EditedUtc, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberEditedCorporationNotice Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Info__ = default(global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo);
            // These locals hold the defaults, null and DateTime.MinValue, for any position that
            // the incoming array does not contain.
            var __EditedUtc__ = default(global::System.DateTime);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        // The nested formatter reports how many bytes it consumed through
                        // readSize, and the loop adds that to the offset after the switch.
                        __Info__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __EditedUtc__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // Extra positions are skipped as whole blocks, so a longer array from a newer
                    // writer still decodes the first two fields correctly.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;

            // A new notice is created only after all elements are read, and every property is
            // always assigned, defaults included.
            var ____result = new global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberEditedCorporationNotice();
            ____result.Info = __Info__;
            ____result.EditedUtc = __EditedUtc__;
            return ____result;
        }
    }
}
