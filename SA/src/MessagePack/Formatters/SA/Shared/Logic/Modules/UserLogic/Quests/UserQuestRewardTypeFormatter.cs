/*
 * Moves UserQuestRewardType in and out of MessagePack as an int: the enum is cast to int on write,
 * and the int read is cast back on read.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests
{
    public sealed class UserQuestRewardTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestRewardType>
    {
        public UserQuestRewardTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestRewardType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A negative value such as -100 is below the -32 fixint range, so it goes out as an
            // int8 marker plus one byte and the call returns 2.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestRewardType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestRewardType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
