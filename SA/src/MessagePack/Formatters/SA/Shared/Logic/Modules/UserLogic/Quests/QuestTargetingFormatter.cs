/*
 * Stores QuestTargeting on the MessagePack wire as its numeric value and rebuilds it by casting
 * the number read.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests
{
    public sealed class QuestTargetingFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargeting>
    {
        public QuestTargetingFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargeting value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // For example, a value of 200 exceeds the 127 fixint limit, so it is written as a type
            // byte plus one data byte and the call returns 2.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargeting Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize would be 2 for that same value.
            return (global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargeting)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
