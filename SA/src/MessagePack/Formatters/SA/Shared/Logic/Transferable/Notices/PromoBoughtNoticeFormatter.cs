// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes a PromoBoughtNotice as a three-element MessagePack array: ToAdd (a UserPromoFullInfo
    /// array) at index 0, ToRemove (a string array) at index 1 and Bought (a string) at index 2.
    /// </summary>
    public sealed class PromoBoughtNoticeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Notices.PromoBoughtNotice>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Notices.PromoBoughtNotice value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count of 3 must equal the three writes below, in this order. The fixed header is
            // one byte and only covers counts up to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserPromoFullInfo[]>().Serialize(ref bytes, offset, value.ToAdd, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.ToRemove, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Bought, formatterResolver);
            // Returns the header size plus the three element sizes, which the caller adds to its
            // own offset.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Notices.PromoBoughtNotice Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // ReadArrayHeader gives the element count and stores its own header length in
            // readSize, which is consumed before the loop.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __ToAdd__ = default(global::SA.Shared.Logic.Storable.UserLogic.UserPromoFullInfo[]);
            var __ToRemove__ = default(string[]);
            var __Bought__ = default(string);

            // The loop index is the key, so elements are matched by position only. Anything beyond
            // index 2 is skipped with ReadNextBlock.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __ToAdd__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.UserPromoFullInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __ToRemove__ = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // This case is reached only when the array has at least three elements.
                    // Example: a two-element array holding only ToAdd and ToRemove runs cases 0
                    // and 1, leaves Bought null, and reports readSize as the header plus both
                    // elements.
                    case 2:
                        __Bought__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Overwrites the last element's size with the total span from startOffset, which is
            // what the caller of Deserialize needs.
            readSize = offset - startOffset;

            // Properties are copied from the locals after the loop, so any element missing from a
            // short array keeps its default.
            var ____result = new global::SA.Shared.Logic.Transferable.Notices.PromoBoughtNotice();
            ____result.ToAdd = __ToAdd__;
            ____result.ToRemove = __ToRemove__;
            ____result.Bought = __Bought__;
            return ____result;
        }
    }
}
