/*
 * Serializes TutorialType as a MessagePack integer and deserializes it by reading an integer and
 * casting it, so the two sides agree only through the enum's numbering.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests
{
    public sealed class TutorialTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Quests.TutorialType>
    {
        public TutorialTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Quests.TutorialType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Quests.TutorialType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // The out readSize lets a caller reading a larger structure skip exactly the bytes
            // this value occupied before reading the next field.
            return (global::SA.Shared.Logic.Modules.UserLogic.Quests.TutorialType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
