// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Maps UserQuestInfo to a three-element MessagePack array: QuestId at 0, QuestConfig at 1 and
    /// Progress at 2. Each element is a nested object handled by the resolver's formatter for its
    /// type. For QuestIdInfo, that can be QuestIdInfoFormatter.
    /// </summary>
    public sealed class UserQuestInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null object becomes one nil byte. Nested null members are written the same way
                // by their own formatters.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count 3 must stay in step with the writes below, and the single-byte header
            // allows no more than 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // The nested object is written in full at the current offset, and its length is added.
            // For example, if QuestId takes 8 bytes and QuestConfig and Progress are both null (1
            // byte each), Serialize returns 1 + 8 + 1 + 1 = 11.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestIdInfo>().Serialize(ref bytes, offset, value.QuestId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestConfigInfo>().Serialize(ref bytes, offset, value.QuestConfig, formatterResolver);
            // Progress uses a type from a different namespace, so its formatter is looked up
            // separately through the same resolver.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Quests.UserQuestProgressInfo>().Serialize(ref bytes, offset, value.Progress, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte long.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // length may be smaller than 3 for older data or larger for newer data. The loop below
            // handles both cases.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __QuestId__ = default(global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestIdInfo);
            var __QuestConfig__ = default(global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestConfigInfo);
            var __Progress__ = default(global::SA.Shared.Logic.Storable.Quests.UserQuestProgressInfo);

            // Each nested Deserialize reports its own size through readSize, and offset advances
            // by that amount before the next element is read.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __QuestId__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestIdInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __QuestConfig__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestConfigInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Progress__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Quests.UserQuestProgressInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Unknown positions beyond index 2 are skipped as whole blocks.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // With the example above, readSize comes back as 11, matching what Serialize returned.
            readSize = offset - startOffset;

            // Members absent from the array stay null here, even if the constructor sets them.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestInfo();
            ____result.QuestId = __QuestId__;
            ____result.QuestConfig = __QuestConfig__;
            ____result.Progress = __Progress__;
            return ____result;
        }
    }
}
