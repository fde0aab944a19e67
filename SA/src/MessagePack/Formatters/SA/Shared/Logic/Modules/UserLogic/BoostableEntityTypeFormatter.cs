/*
 * Turns BoostableEntityType into a MessagePack integer and back, with Serialize and Deserialize
 * sharing nothing beyond the byte array passed between them.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic
{
    public sealed class BoostableEntityTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.BoostableEntityType>
    {
        public BoostableEntityTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.BoostableEntityType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Small values are compact: 2 is written as the single byte 0x02, and the call returns
            // 1.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.BoostableEntityType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize reports that same count on the way back.
            return (global::SA.Shared.Logic.Modules.UserLogic.BoostableEntityType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
