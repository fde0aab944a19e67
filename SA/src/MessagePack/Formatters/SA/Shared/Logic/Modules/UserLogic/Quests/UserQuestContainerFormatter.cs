// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Maps UserQuestContainer to a two-element MessagePack array: the UserQuest object at index 0
    /// and the Dependencies list at index 1. Both are nested values that other formatters from the
    /// resolver write and read.
    /// </summary>
    public sealed class UserQuestContainerFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestContainer>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestContainer value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null container is a single nil byte, and Deserialize reads that back as null
                // with readSize 1.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The one-byte header can hold at most 15 elements. The count 2 must match the two
            // writes below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // UserQuest is written by whatever formatter the resolver returns for UserQuestInfo,
            // as a complete nested array or as nil when it is null. Its length is added to offset
            // like any scalar.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestInfo>().Serialize(ref bytes, offset, value.UserQuest, formatterResolver);
            // The list formatter writes its own array, so a null list and an empty list stay
            // distinct values.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfo>>().Serialize(ref bytes, offset, value.Dependencies, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestContainer Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The element count comes from the data, so a shorter or longer array than the two
            // written above is still accepted.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __UserQuest__ = default(global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestInfo);
            var __Dependencies__ = default(global::System.Collections.Generic.IList<global::SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfo>);

            // The index selects the member. An array holding only UserQuest leaves Dependencies
            // null, not empty.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __UserQuest__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Dependencies__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Extra trailing elements are skipped whole so the reported size still
                        // reaches the end of the array.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize spans the header and both nested values, however many bytes they took.
            readSize = offset - startOffset;

            // Properties are assigned only after parsing, so no half-read container is ever
            // returned.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestContainer();
            ____result.UserQuest = __UserQuest__;
            ____result.Dependencies = __Dependencies__;
            return ____result;
        }
    }
}
