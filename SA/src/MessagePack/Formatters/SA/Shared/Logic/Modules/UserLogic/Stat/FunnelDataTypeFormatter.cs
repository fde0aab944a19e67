/*
 * Encodes FunnelDataType for MessagePack as the enum's integer and decodes it by cast, so adding a
 * member keeps old data readable as long as existing numbers stay put.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Stat
{
    public sealed class FunnelDataTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>
    {
        public FunnelDataTypeFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A stored number with no matching member is not rejected; it comes back as an enum
            // holding that number.
            return (global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
