/*
 * Maps QuestActionType to a MessagePack integer and back with no validation, so Deserialize
 * returns whatever number was stored, cast to the enum.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests
{
    public sealed class QuestActionTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestActionType>
    {
        public QuestActionTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestActionType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // offset is where writing starts; the return value, not a fixed width, tells the
            // caller how far the encoded value reaches, since small numbers take fewer bytes.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestActionType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::SA.Shared.Logic.Modules.UserLogic.Quests.QuestActionType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
