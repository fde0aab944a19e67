/*
 * Writes PushTypes as the integer behind the enum and reads it back by cast, whatever number the
 * enum holds.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic
{
    public sealed class PushTypesFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.PushTypes>
    {
        public PushTypesFormatter()
        {
        }
 
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.PushTypes value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::SA.Shared.Logic.Modules.UserLogic.PushTypes Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize is set from the integer's encoded length, which is one to five bytes for
            // data written by Serialize.
            return (global::SA.Shared.Logic.Modules.UserLogic.PushTypes)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }
}
