// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    public sealed class MemberLeftTheCorporationNoticeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberLeftTheCorporationNotice>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberLeftTheCorporationNotice value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count 3 must match the three writes below, and it stays within the 15-element
            // limit of the one-byte fixed-array header.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.UserId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.UserName, formatterResolver);
            // Reason is last at position 2, so readers that stop after two elements still get the
            // id and the name correctly.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.Corporations.CorporationMemberRemovalReason>().Serialize(ref bytes, offset, value.Reason, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberLeftTheCorporationNotice Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __UserId__ = default(int);
            var __UserName__ = default(string);
            // If the incoming array has fewer than three elements, Reason keeps the default value
            // of its type.
            var __Reason__ = default(global::SA.Shared.Logic.Modules.World.Corporations.CorporationMemberRemovalReason);

            // The loop is driven by the element count stored in the data. For example, a length of
            // 2 runs cases 0 and 1 only, and a length of 5 sends positions 3 and 4 to the skip
            // branch.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __UserId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __UserName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Reason__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.Corporations.CorporationMemberRemovalReason>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // Whole unknown elements are skipped so that the offset stays on a value
                    // boundary.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;

            // Assignment happens after the loop, so the notice is never exposed in a partly
            // decoded state.
            var ____result = new global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberLeftTheCorporationNotice();
            ____result.UserId = __UserId__;
            ____result.UserName = __UserName__;
            ____result.Reason = __Reason__;
            return ____result;
        }
    }
}
