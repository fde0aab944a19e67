/*
 * Converts a UserQuestsModuleInfo to and from a two-element MessagePack array. The completed
 * quests are at index 0 and the active user quests at index 1, both lists encoded by resolver
 * formatters. Deserialize assigns each element by its array index and skips any extra elements, so
 * the order in which it declares locals and lists its cases does not matter.
 */
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Storable.UserLogic;


namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    public sealed class UserQuestsModuleInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.UserQuestsModuleInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.UserQuestsModuleInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            int startOffset = offset;
            // A count of two fits easily in the one-byte fixed array header, and it must match the
            // two writes below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // CompletedQuests is written first, so it occupies index 0, even though UserQuests is
            // declared and assigned first in Deserialize.
            offset += formatterResolver.GetFormatterWithVerify<IList<CompletedQuest>>().Serialize(ref bytes, offset, value.CompletedQuests, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<IList<UserQuestInfo>>().Serialize(ref bytes, offset, value.UserQuests, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.UserQuestsModuleInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            int startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Both lists stay null when the array is too short to reach their index. An empty
            // array therefore gives a module with null lists, not empty ones.
            IList<UserQuestInfo> __UserQuests__ = default(IList<UserQuestInfo>);
            IList<CompletedQuest> __CompletedQuests__ = default(IList<CompletedQuest>);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    // Listing case 1 before case 0 has no effect: the switch selects on i, so
                    // UserQuests is still read from the second element written.
                    case 1:
                        __UserQuests__ = formatterResolver.GetFormatterWithVerify<IList<UserQuestInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 0:
                        __CompletedQuests__ = formatterResolver.GetFormatterWithVerify<IList<CompletedQuest>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 1 are skipped as whole blocks to keep offset
                        // aligned.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // readSize becomes the total bytes consumed, from the array header through the last
            // list.
            readSize = offset - startOffset;
            return new global::SA.Shared.Logic.Storable.UserLogic.UserQuestsModuleInfo
            {
                UserQuests = __UserQuests__,
                CompletedQuests = __CompletedQuests__
            };
        }
    }
}
