// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Maps QuestIdInfo to a MessagePack array where each member's position is its key: Id at 0,
    /// StringId at 1 and ActionType at 2. Reordering or inserting members changes how stored or
    /// sent data is read back.
    /// </summary>
    public sealed class QuestIdInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestIdInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestIdInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null object is written as the one-byte nil marker instead of an array, and
            // Deserialize turns that marker back into null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The fixed-array header is a single byte and can only hold counts from 0 to 15. The
            // count 3 must match the number of writes that follow.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // Each writer returns the number of bytes it used, and adding that to offset packs the
            // members back to back. For example, Id = 5 takes one byte as a positive fixint.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StringId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestActionType>().Serialize(ref bytes, offset, value.ActionType, formatterResolver);
            // Returns the length written, not the end position, so the caller adds it to its own
            // offset.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestIdInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte, so the caller's offset moves past exactly that much.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // length is the element count actually present, which can differ from 3 when the data
            // was written for a model with more or fewer members.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Id__ = default(int);
            var __StringId__ = default(string);
            var __ActionType__ = default(global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestActionType);

            // The loop index is the key. With length 2, ActionType keeps its default value. With
            // length 4, the fourth element falls to the default branch.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Id__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __StringId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __ActionType__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestActionType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Skips one whole element of any type so the following data stays aligned.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize now covers every byte consumed from startOffset, including the array
            // header.
            readSize = offset - startOffset;

            // The object is built only after every element is read. Every property is always
            // assigned, so a value the constructor sets is replaced by the default when its
            // element is missing.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestIdInfo();
            ____result.Id = __Id__;
            ____result.StringId = __StringId__;
            ____result.ActionType = __ActionType__;
            return ____result;
        }
    }
}
